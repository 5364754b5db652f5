// Restored for the build: missing from every copy. The document's HTML-rendering message handler: Document2.OnMessage,
// the NativeHandle5.NotifyCallback it registers, calls it with the native message and its COM state object
// (`messageHandler(fva, a)`, string and object), the one invocation in the code.
internal delegate void HtmlRenderingHandler(string message, object state);
