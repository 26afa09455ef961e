// Stand-in for the update web service (ProgUpdateValidation) that the program's update check
// calls. It answers GetUpdatePackageNoKey over SOAP 1.1 and serves the update package on GET.
//   dotnet run --project stubs/UpdateService -- <newest version> <path of the update zip>
// It listens where the program's ProgUpdateValidation setting points: http://localhost:8731/.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

if (args.Length != 2)
{
    Console.Error.WriteLine("usage: UpdateService <newest version> <path of the update zip>");
    return 2;
}
var newest = Version.Parse(args[0]);
var package = Path.GetFullPath(args[1]);
const string Prefix = "http://localhost:8731/";
var packageUrl = Prefix + "packages/" + Path.GetFileName(package);

var listener = new HttpListener();
listener.Prefixes.Add(Prefix);
listener.Start();
Console.WriteLine("Update service stand-in on " + Prefix + ", newest version " + newest);

while (true)
{
    var context = listener.GetContext();
    var response = context.Response;
    try
    {
        if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == new Uri(packageUrl).AbsolutePath)
        {
            var bytes = File.ReadAllBytes(package);
            response.ContentType = "application/zip";
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        else if (context.Request.HttpMethod == "POST")
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var version = Regex.Match(body, @"<version>([^<]*)</version>").Groups[1].Value;
            var found = Version.TryParse(version, out var callerVersion) && newest > callerVersion;
            var answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<GetUpdatePackageNoKeyResponse xmlns=\"http://tempuri.org/\">"
                + "<GetUpdatePackageNoKeyResult>" + (found ? SecurityElement.Escape(packageUrl) : "") + "</GetUpdatePackageNoKeyResult>"
                + "<foundNewVersion>" + (found ? "true" : "false") + "</foundNewVersion>"
                + "</GetUpdatePackageNoKeyResponse></soap:Body></soap:Envelope>";
            var bytes = Encoding.UTF8.GetBytes(answer);
            response.ContentType = "text/xml; charset=utf-8";
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        else
        {
            response.StatusCode = 404;
        }
    }
    catch (Exception x)
    {
        Console.Error.WriteLine(x.Message);
        response.StatusCode = 500;
    }
    response.Close();
}
