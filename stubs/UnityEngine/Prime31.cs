// Stands in for the outside Prime31 plugin library: only its namespace, which files name in a using.
namespace Prime31 { internal static class NamespaceMarker {} }
