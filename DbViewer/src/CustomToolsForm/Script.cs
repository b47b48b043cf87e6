/*
 * Holds a script's title and its JavaScript source in two public fields, which the two-argument
 * constructor fills.
 */
using System;

namespace DbViewer.CustomToolsForm
{
    public class Script
    {
        public String title;
        public String javaScript;

        public Script() { }
        public Script(String title, String javaScript)
        {
            this.title = title;
            this.javaScript = javaScript;
        }
    }
}
