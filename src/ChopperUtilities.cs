// Named by a using directive; the helpers it would hold are global.
namespace ChopperUtilities {
}
