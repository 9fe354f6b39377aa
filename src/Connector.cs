/*
 * Routes a request by its "command" parameter and holds the shared helpers that command handlers
 * use. Only "ImageResizeInfo" is dispatched. The helpers cover file-name checks, numbered errors
 * thrown as ConnectorException, one static Config with a base folder and access rules, a bit-mask
 * folder permission check, an image-extension list and XML element building.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;

namespace CKFinder.Connector
{
	public class Connector : IHttpHandler
	{
		public bool IsReusable
		{
			get { return true; }
		}

		public void ProcessRequest(HttpContext context)
		{
			// Any other or missing command writes nothing to the response.
			if (context.Request["command"] == "ImageResizeInfo")
				new CommandHandlers.ImageResizeInfoCommandHandler().SendResponse(context);
		}

		public static bool CheckFileName(string fileName)
		{
			// Rejects null, empty, and names holding any character the platform forbids in file
			// names, such as '/'.
			return !string.IsNullOrEmpty(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
		}
	}

	public class ConnectorException : Exception
	{
		public Errors Number;

		public static void Throw(Errors number)
		{
			throw new ConnectorException { Number = number };
		}
	}

	public enum Errors
	{
		/// <summary>
		/// Later members count up from 1, so FileNotFound is 5; this number is what the XML Error
		/// element reports.
		/// </summary>
		InvalidRequest = 1,
		InvalidName,
		Unauthorized,
		AccessDenied,
		FileNotFound
	}

	public enum AccessControlRules
	{
		FileView = 1
	}

	public class Config
	{
		public static Config Current = new Config();
		public string BaseDir = "userfiles";
		public AccessControlRules AccessControl = AccessControlRules.FileView;

		public bool CheckIsHiddenFile(string fileName)
		{
			// For example ".htaccess" is hidden; an empty name is not.
			return fileName.StartsWith(".");
		}
	}

	public class Folder
	{
		public string ServerPath;
		public ResourceType ResourceTypeInfo = new ResourceType();

		public bool CheckAcl(AccessControlRules rule)
		{
			// True only when every bit of rule is set in the configured value; with FileView
			// configured, (1 & 1) == 1.
			return (Config.Current.AccessControl & rule) == rule;
		}
	}

	public class ResourceType
	{
		public bool CheckExtension(string extension)
		{
			// The extension is matched with its leading dot after lowercasing, so ".JPG" matches
			// but "jpg" does not.
			return Array.IndexOf(new[] { ".bmp", ".gif", ".jpeg", ".jpg", ".png" }, extension.ToLowerInvariant()) >= 0;
		}
	}

	public class XmlUtil
	{
		public static XmlNode AppendElement(XmlNode parent, string name)
		{
			// An XmlDocument has no OwnerDocument, so it is then cast and used to create the
			// element itself.
			return parent.AppendChild((parent.OwnerDocument ?? (XmlDocument)parent).CreateElement(name));
		}

		public static void SetAttribute(XmlNode node, string name, string value)
		{
			((XmlElement)node).SetAttribute(name, value);
		}
	}
}
