// Stand-in library for MAUI: the namespaces that its own files use throughout.
global using Microsoft.Maui.Graphics;
global using Microsoft.Maui.Controls;
global using Microsoft.Maui.Dispatching;
global using Microsoft.Maui.ApplicationModel;
