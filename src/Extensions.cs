// Named by a using directive; the extension methods are global (ExtensionMethods).
namespace Extensions {
}
