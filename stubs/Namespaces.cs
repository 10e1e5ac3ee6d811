// Namespaces src names that no stand-in fills yet (placeholder until each stand-in lands).
