/*
 * Answers one command in XML. SendResponse sets the request, folder and root-node fields first,
 * then calls the subclass's BuildXml to fill the tree under the Connector element. A
 * ConnectorException becomes an Error child carrying its number, and the document is written as
 * text/xml.
 */
using System.Web;
using System.Xml;

namespace CKFinder.Connector.CommandHandlers
{
	/// <summary>
	/// Base of the commands that answer in XML.
	/// </summary>
	public abstract class XmlCommandHandlerBase
	{
		protected HttpRequest Request;
		protected Folder CurrentFolder;
		protected XmlNode ConnectorNode;

		protected abstract void BuildXml();

		public void SendResponse(HttpContext context)
		{
			Request = context.Request;
			// currentFolder is appended as given, so "/" yields "userfiles/".
			CurrentFolder = new Folder { ServerPath = Config.Current.BaseDir + Request["currentFolder"] };
			XmlDocument document = new XmlDocument();
			ConnectorNode = XmlUtil.AppendElement(document, "Connector");
			try
			{
				BuildXml();
			}
			catch (ConnectorException e)
			{
				// Nodes BuildXml added before throwing stay, with Error after them.
				XmlUtil.SetAttribute(XmlUtil.AppendElement(ConnectorNode, "Error"), "number", ((int)e.Number).ToString());
			}
			context.Response.ContentType = "text/xml";
			context.Response.Write(document.OuterXml);
		}
	}
}
