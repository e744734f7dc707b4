// Stand-in for Microsoft.Maui.Controls.Xaml.XamlParseException: what the XAML loader reports, with the file and line.
using System.Xml;

namespace Microsoft.Maui.Controls.Xaml
{
    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }

        public XamlParseException(string message, Exception innerException) : base(message, innerException) { }

        public XamlParseException(string message, IXmlLineInfo xmlInfo, Exception innerException = null)
            : base(Format(message, xmlInfo), innerException)
        {
            XmlInfo = xmlInfo;
        }

        public IXmlLineInfo XmlInfo { get; }

        static string Format(string message, IXmlLineInfo info)
            => info != null && info.HasLineInfo() ? $"Position {info.LineNumber}:{info.LinePosition}. {message}" : message;
    }
}
