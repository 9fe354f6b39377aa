/*
 * Answers a request for an image's pixel size in the current folder by appending an ImageInfo
 * element with width and height to the connector's XML response. Before loading, checks run in
 * order: folder view permission, name validity and hidden status, allowed extension, then
 * existence, with failures reported through ConnectorException. Errors from loading the image are
 * mapped to connector error codes.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;

namespace CKFinder.Connector.CommandHandlers
{
	/// <summary>
	/// Handles ImageResizeInfo command.
	/// </summary>
	public class ImageResizeInfoCommandHandler : XmlCommandHandlerBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImageResizeInfoCommandHandler"/> class.
		/// </summary>
		public ImageResizeInfoCommandHandler()
		{
			// Do nothing
		}

		/// <summary>
		/// Builds XML data for response.
		/// </summary>
		protected override void BuildXml()
		{
			if (!CurrentFolder.CheckAcl(AccessControlRules.FileView))
				ConnectorException.Throw(Errors.Unauthorized);

			string fileName = Request["FileName"];
			if (!Connector.CheckFileName(fileName) || Config.Current.CheckIsHiddenFile(fileName))
				ConnectorException.Throw(Errors.InvalidRequest);

			// Path.GetExtension keeps the leading dot, so the folder's resource type is checked
			// against values such as ".png".
			if (!CurrentFolder.ResourceTypeInfo.CheckExtension(Path.GetExtension(fileName)))
				ConnectorException.Throw(Errors.InvalidRequest);

			string fileFullPath = Path.Combine(CurrentFolder.ServerPath, fileName);

			if (!File.Exists(fileFullPath))
				ConnectorException.Throw(Errors.FileNotFound);

			try
			{
				// Image.FromFile raises OutOfMemoryException when the file is not a readable image
				// format.
				System.Drawing.Image imageFile = System.Drawing.Image.FromFile(fileFullPath);

				XmlNode imageInfoNode = XmlUtil.AppendElement(ConnectorNode, "ImageInfo");
				XmlUtil.SetAttribute(imageInfoNode, "width", imageFile.Width.ToString());
				XmlUtil.SetAttribute(imageInfoNode, "height", imageFile.Height.ToString());

				// Disposing releases the file handle that the loaded image keeps open.
				imageFile.Dispose();
			}
			catch (OutOfMemoryException)
			{
				ConnectorException.Throw(Errors.InvalidName);
			}
			catch (UnauthorizedAccessException)
			{
				ConnectorException.Throw(Errors.AccessDenied);
			}
			catch (System.Security.SecurityException)
			{
				ConnectorException.Throw(Errors.AccessDenied);
			}
			catch (ArgumentException)
			{
				ConnectorException.Throw(Errors.FileNotFound);
			}
			catch (PathTooLongException)
			{
				ConnectorException.Throw(Errors.FileNotFound);
			}
			catch
			{
				throw;
			}
		}
	}
}
