// The project-wide usings the files without using directives rely on.
global using System;
global using System.Diagnostics;
global using System.IO;
// Classes the callers name otherwise than their declarations.
global using IGException = WebAlvetor.ImageGlue.Internal.IGException;
global using Utilities = WebAlvetor.ImageGlue.Internal.Utilities;
global using XColor = WebAlvetor.ImageGlue7.XColor;
global using Evaluator = RegisterOperandBase;
global using StringTable = ManifestStrings;
