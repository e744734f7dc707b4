// Build step of the MAUI stand-in for the .xaml files (what Microsoft.Maui.Controls.Build.Tasks does in MAUI):
// each MauiXaml item is embedded as the resource "<x:Class>.xaml", and for each x:Class whose code does not write
// InitializeComponent itself, a partial class is generated with a typed field for every x:Name and an
// InitializeComponent() that inflates the XAML at run time (Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml)
// and then assigns the fields from the XAML's name scope.
// Used by Maui.Xaml.targets through RoslynCodeTaskFactory (the file does not end in .cs, so that it is not
// compiled into the stand-in itself).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

public class GenerateMauiXaml : Task
{
    const string MauiNamespace = "http://schemas.microsoft.com/dotnet/2021/maui";
    const string ToolkitNamespace = "http://schemas.microsoft.com/dotnet/2022/maui/toolkit";
    static readonly string[] XNamespaces = { "http://schemas.microsoft.com/winfx/2009/xaml", "http://schemas.microsoft.com/winfx/2006/xaml" };

    // Elements of the default MAUI namespace that live outside Microsoft.Maui.Controls.
    static readonly Dictionary<string, string> OtherMauiNamespaces = new Dictionary<string, string>
    {
        { "RoundRectangle", "Microsoft.Maui.Controls.Shapes" },
        { "Rectangle", "Microsoft.Maui.Controls.Shapes" },
        { "Ellipse", "Microsoft.Maui.Controls.Shapes" },
        { "Line", "Microsoft.Maui.Controls.Shapes" },
        { "Path", "Microsoft.Maui.Controls.Shapes" },
        { "Polygon", "Microsoft.Maui.Controls.Shapes" },
        { "Polyline", "Microsoft.Maui.Controls.Shapes" },
    };

    [Required] public ITaskItem[] XamlFiles { get; set; }
    public ITaskItem[] CodeFiles { get; set; }
    [Required] public string OutputDirectory { get; set; }
    [Required] public string ProjectDirectory { get; set; }

    [Output] public ITaskItem[] GeneratedFiles { get; set; }
    [Output] public ITaskItem[] Resources { get; set; }

    sealed class XamlFile
    {
        public ITaskItem Item;
        public string FullPath;
        public string RelativePath;
        public XDocument Document;
        public string ClassName;
    }

    public override bool Execute()
    {
        var files = new List<XamlFile>();
        foreach (var item in XamlFiles)
        {
            var full = item.GetMetadata("FullPath");
            var file = new XamlFile { Item = item, FullPath = full, RelativePath = RelativeTo(ProjectDirectory, full) };
            try
            {
                file.Document = XDocument.Load(full, LoadOptions.SetLineInfo);
            }
            catch (XmlException ex)
            {
                Log.LogError(null, null, null, full, ex.LineNumber, ex.LinePosition, 0, 0, "XAML is not well-formed: " + ex.Message);
                continue;
            }
            file.ClassName = XAttr(file.Document.Root, "Class");
            files.Add(file);
        }

        var code = ReadCode();
        var generated = new List<ITaskItem>();
        var resources = new List<ITaskItem>();
        Directory.CreateDirectory(OutputDirectory);

        foreach (var group in files.GroupBy(f => f.ClassName ?? "", StringComparer.Ordinal))
        {
            var list = group.ToList();
            foreach (var f in list)
            {
                // The loader finds the resource "<x:Class>.xaml"; where one class has several XAML files
                // (the class then writes its own InitializeComponent), each keeps its file name.
                string logical = group.Key.Length == 0 ? f.RelativePath.Replace('\\', '/')
                    : list.Count == 1 ? group.Key + ".xaml"
                    : group.Key + "/" + Path.GetFileName(f.FullPath);
                var res = new TaskItem(f.FullPath);
                res.SetMetadata("LogicalName", logical);
                res.SetMetadata("WithCulture", "false");
                res.SetMetadata("Type", "Non-Resx");
                resources.Add(res);
            }
            if (group.Key.Length == 0)
                continue;

            if (WritesOwnInitializeComponent(code, group.Key))
            {
                Log.LogMessage(MessageImportance.Low, "MauiXaml: " + group.Key + " writes its own InitializeComponent; nothing generated.");
                continue;
            }
            if (list.Count > 1)
            {
                Log.LogError(null, null, null, list[0].FullPath, 0, 0, 0, 0,
                    "x:Class " + group.Key + " is given by several XAML files (" + string.Join(", ", list.Select(f => f.RelativePath)) + ")");
                continue;
            }

            string text = Generate(list[0], group.Key + ".xaml");
            if (text == null)
                continue;
            string outFile = Path.Combine(OutputDirectory, list[0].RelativePath.Replace('\\', '/').Replace("../", "").Replace('/', '_') + ".g.cs");
            if (!File.Exists(outFile) || File.ReadAllText(outFile) != text)
                File.WriteAllText(outFile, text);
            generated.Add(new TaskItem(outFile));
        }

        GeneratedFiles = generated.ToArray();
        Resources = resources.ToArray();
        return !Log.HasLoggedErrors;
    }

    // The code of the project (without what this step generated), one text a file.
    List<string> ReadCode()
    {
        var list = new List<string>();
        if (CodeFiles == null)
            return list;
        var outDir = Path.GetFullPath(OutputDirectory);
        foreach (var item in CodeFiles)
        {
            var full = item.GetMetadata("FullPath");
            if (full.StartsWith(outDir, StringComparison.Ordinal) || !File.Exists(full))
                continue;
            list.Add(File.ReadAllText(full));
        }
        return list;
    }

    static bool WritesOwnInitializeComponent(List<string> code, string className)
    {
        int dot = className.LastIndexOf('.');
        string ns = dot < 0 ? null : className.Substring(0, dot);
        string name = className.Substring(dot + 1);
        var classRx = new Regex(@"\bclass\s+" + Regex.Escape(name) + @"\b[^{;]*\{");
        var methodRx = new Regex(@"\bvoid\s+InitializeComponent\s*\(\s*\)\s*(\{|=>)");
        var nsRx = ns == null ? null : new Regex(@"\bnamespace\s+" + Regex.Escape(ns) + @"\s*[;{]");
        foreach (var c in code)
        {
            if (nsRx != null && !nsRx.IsMatch(c))
                continue;
            foreach (Match m in classRx.Matches(c))
            {
                int start = m.Index + m.Length;
                int end = ClosingBrace(c, start);
                if (methodRx.IsMatch(c.Substring(start, end - start)))
                    return true;
            }
        }
        return false;
    }

    // Index of the brace that closes the block opened just before start (strings, chars and comments skipped).
    static int ClosingBrace(string c, int start)
    {
        int depth = 1;
        for (int i = start; i < c.Length; i++)
        {
            char ch = c[i];
            if (ch == '/' && i + 1 < c.Length && c[i + 1] == '/') { i = c.IndexOf('\n', i); if (i < 0) return c.Length; continue; }
            if (ch == '/' && i + 1 < c.Length && c[i + 1] == '*') { i = c.IndexOf("*/", i + 2); if (i < 0) return c.Length; i++; continue; }
            if (ch == '"' || ch == '\'')
            {
                bool verbatim = ch == '"' && i > 0 && c[i - 1] == '@';
                for (i++; i < c.Length && c[i] != ch; i++)
                    if (c[i] == '\\' && !verbatim) i++;
                continue;
            }
            if (ch == '{') depth++;
            else if (ch == '}' && --depth == 0) return i;
        }
        return c.Length;
    }

    string Generate(XamlFile file, string resourceId)
    {
        var root = file.Document.Root;
        string className = file.ClassName;
        int dot = className.LastIndexOf('.');
        string ns = dot < 0 ? null : className.Substring(0, dot);
        string name = className.Substring(dot + 1);
        string baseType = TypeName(file, root);
        if (baseType == null)
            return null;

        var fields = new List<KeyValuePair<string, string>>();
        string rootName = XAttr(root, "Name");
        if (rootName != null)
            fields.Add(new KeyValuePair<string, string>(rootName, "global::" + className));
        foreach (var element in NamedElements(root))
        {
            string type = TypeName(file, element);
            if (type == null)
                return null;
            string fieldName = XAttr(element, "Name");
            if (fields.Any(f => f.Key == fieldName))
            {
                LogError(file, element, "x:Name \"" + fieldName + "\" is given twice");
                return null;
            }
            fields.Add(new KeyValuePair<string, string>(fieldName, type));
        }

        var sb = new StringBuilder();
        sb.AppendLine("// <auto-generated>");
        sb.AppendLine("// From " + file.RelativePath.Replace('\\', '/') + " by the XAML build step of the MAUI stand-in (stubs/Maui/build).");
        sb.AppendLine("// </auto-generated>");
        sb.AppendLine("[assembly: global::Microsoft.Maui.Controls.Xaml.XamlResourceId(\"" + resourceId + "\", \"" + file.RelativePath.Replace('\\', '/') + "\", typeof(global::" + className + "))]");
        string indent = "";
        if (ns != null)
        {
            sb.AppendLine("namespace " + ns);
            sb.AppendLine("{");
            indent = "    ";
        }
        sb.AppendLine(indent + "partial class " + name + " : " + baseType);
        sb.AppendLine(indent + "{");
        foreach (var f in fields)
            sb.AppendLine(indent + "    private " + f.Value + " " + f.Key + ";");
        if (fields.Count > 0)
            sb.AppendLine();
        sb.AppendLine(indent + "    private void InitializeComponent()");
        sb.AppendLine(indent + "    {");
        sb.AppendLine(indent + "        global::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(this, typeof(" + name + "));");
        foreach (var f in fields)
            sb.AppendLine(indent + "        " + f.Key + " = this.FindByName<" + f.Value + ">(\"" + f.Key + "\");");
        sb.AppendLine(indent + "    }");
        sb.AppendLine(indent + "}");
        if (ns != null)
            sb.AppendLine("}");
        return sb.ToString();
    }

    // Elements with an x:Name in the XAML's own name scope (not those inside a template, which has its own).
    static IEnumerable<XElement> NamedElements(XElement parent)
    {
        foreach (var child in parent.Elements())
        {
            if (IsTemplate(child))
                continue;
            if (!IsPropertyElement(child) && XAttr(child, "Name") != null)
                yield return child;
            foreach (var e in NamedElements(child))
                yield return e;
        }
    }

    static bool IsTemplate(XElement e)
        => e.Name.NamespaceName == MauiNamespace && (e.Name.LocalName == "DataTemplate" || e.Name.LocalName == "ControlTemplate");

    static bool IsPropertyElement(XElement e) => e.Name.LocalName.Contains('.');

    string TypeName(XamlFile file, XElement element)
    {
        string nsName = element.Name.NamespaceName;
        string local = element.Name.LocalName;
        if (nsName == MauiNamespace)
        {
            string clr;
            if (!OtherMauiNamespaces.TryGetValue(local, out clr))
                clr = "Microsoft.Maui.Controls";
            return "global::" + clr + "." + local;
        }
        if (nsName == ToolkitNamespace)
        {
            string clr = local.EndsWith("Behavior") ? "CommunityToolkit.Maui.Behaviors"
                : local.EndsWith("Converter") ? "CommunityToolkit.Maui.Converters" : "CommunityToolkit.Maui.Views";
            return "global::" + clr + "." + local;
        }
        if (nsName.StartsWith("clr-namespace:", StringComparison.Ordinal) || nsName.StartsWith("using:", StringComparison.Ordinal))
        {
            string clr = nsName.Substring(nsName.IndexOf(':') + 1);
            int semi = clr.IndexOf(';');
            if (semi >= 0)
                clr = clr.Substring(0, semi);
            return "global::" + clr.Trim() + "." + local;
        }
        LogError(file, element, "the XML namespace \"" + nsName + "\" of <" + local + "> names no CLR namespace");
        return null;
    }

    void LogError(XamlFile file, XElement element, string message)
    {
        var li = (IXmlLineInfo)element;
        Log.LogError(null, null, null, file.FullPath, li.LineNumber, li.LinePosition, 0, 0, message);
    }

    static string XAttr(XElement e, string name)
    {
        foreach (var x in XNamespaces)
        {
            var a = e.Attribute(XName.Get(name, x));
            if (a != null)
                return a.Value;
        }
        return null;
    }

    static string RelativeTo(string dir, string path)
    {
        if (string.IsNullOrEmpty(dir))
            return Path.GetFileName(path);
        var baseUri = new Uri(Path.GetFullPath(dir).TrimEnd('/', '\\') + Path.DirectorySeparatorChar);
        return Uri.UnescapeDataString(baseUri.MakeRelativeUri(new Uri(Path.GetFullPath(path))).ToString());
    }
}
