// Stands in for the web server: runs the connector on the query string given, answering on standard output.
using System;
using System.Web;

class Example
{
	static void Main(string[] args)
	{
		new CKFinder.Connector.Connector().ProcessRequest(new HttpContext(new HttpRequest("", "http://localhost/", args[0]), new HttpResponse(Console.Out)));
		Console.WriteLine();
	}
}
