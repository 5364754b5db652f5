/*
 * Declares HtmlCallback, a delegate that takes a stage string and a page object.
 */
using System;

namespace WebAlvetor.ABCpdf5
{
    [System.ComponentModel.CategoryAttribute("Settings"), System.ComponentModel.Description("The delegate called during HTML rendering.")]
    delegate void HtmlCallback(String stage, Object page);
}
