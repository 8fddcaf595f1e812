// Stand-in for Mono.Xml.SecurityParser (the small XML reader of the Mono runtime that Unity ships):
// parses XML text into a System.Security.SecurityElement tree through System.Xml.
using System.Security;
using System.Xml;

namespace Mono.Xml
{
	/// <summary>
	/// Reads XML text into a tree of SecurityElement objects.
	/// </summary>
	public class SecurityParser
	{
		#region Fields
		private SecurityElement m_Root;
		#endregion

		#region Public Methods
		/// <summary>
		/// Parses the given XML text; elements keep their attributes, child elements and text.
		/// </summary>
		public void LoadXml(string xml)
		{
			m_Root = null;
			System.Collections.Generic.Stack<SecurityElement> stack = new System.Collections.Generic.Stack<SecurityElement>();
			XmlReaderSettings settings = new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true, DtdProcessing = DtdProcessing.Ignore };

			using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(xml), settings))
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
						{
							SecurityElement element = new SecurityElement(reader.Name);
							bool isEmpty = reader.IsEmptyElement;
							if (reader.MoveToFirstAttribute())
							{
								do
								{
									element.AddAttribute(reader.Name, SecurityElement.Escape(reader.Value));
								}
								while (reader.MoveToNextAttribute());
								reader.MoveToElement();
							}

							if (stack.Count > 0)
							{
								stack.Peek().AddChild(element);
							}
							else
							{
								m_Root = element;
							}

							if (!isEmpty)
							{
								stack.Push(element);
							}
							break;
						}
						case XmlNodeType.Text:
						case XmlNodeType.CDATA:
						case XmlNodeType.SignificantWhitespace:
							if (stack.Count > 0)
							{
								stack.Peek().Text = SecurityElement.Escape(stack.Peek().Text + reader.Value);
							}
							break;
						case XmlNodeType.EndElement:
							stack.Pop();
							break;
					}
				}
			}
		}

		/// <summary>
		/// The root element of the last parsed text.
		/// </summary>
		public SecurityElement ToXml()
		{
			return m_Root;
		}
		#endregion
	}
}
