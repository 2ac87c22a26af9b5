/*
 * Serializable set of named color strings for a level, one for each drawn element, such as lines,
 * vertices, hints and the navigation bar.
 */
using System;
[Serializable]
public class OneLineColor
{
    public string nav_bar_text;
    public string line_tmp;
    public string hint_circle;
    public string line_act;
    public string btn_circle;
    public string back;
    public string vertex;
    public string hint_color;
    public string nav_bar;
    public string line_def;
    public string hint_text;
}
