internal delegate void HtmlRenderingHandler(string message, object state);
