// Stand-in, not the real services: answers on this machine (loopback only) for the three outside
// web services that WELVANIXExtensions calls, computing each answer from the request and the data
// files in data/.
//   https 127.0.0.1:443  POST /staffauth.asmx (auth SOAP service, AuthService.cs)
//                        POST /cgi-bin/wstest2.vps and /cgi-bin/ws2.vps (Vanco, VancoService.cs)
//   http  127.0.0.1:5080 GET and PUT /people/{id} (Unite, UniteService.cs)
// Arguments: --Data=FOLDER --Cert=PEM --Key=PEM --ErrorLog=FILE
using System.Net;
using System.Security.Cryptography.X509Certificates;
using BririMex.StandIn;

WebApplicationBuilder objBuilder = WebApplication.CreateBuilder(args);
string strDataFolder = objBuilder.Configuration["Data"];
X509Certificate2 objCert = X509Certificate2.CreateFromPemFile(objBuilder.Configuration["Cert"], objBuilder.Configuration["Key"]);
objBuilder.WebHost.ConfigureKestrel(objOptions =>
{
    objOptions.Listen(IPAddress.Loopback, 443, objListen => objListen.UseHttps(objCert));
    objOptions.Listen(IPAddress.Loopback, 5080);
});
objBuilder.Logging.ClearProviders();
WebApplication objApp = objBuilder.Build();

AuthService objAuth = new AuthService(Path.Combine(strDataFolder, "products.txt"), objBuilder.Configuration["ErrorLog"]);
VancoService objVanco = new VancoService(Path.Combine(strDataFolder, "vanco.xml"));
UniteService objUnite = new UniteService(Path.Combine(strDataFolder, "unite.json"));

objApp.MapPost("/staffauth.asmx", async (HttpRequest objRequest) =>
    Results.Text(objAuth.Answer(await new StreamReader(objRequest.Body).ReadToEndAsync()), "text/xml; charset=utf-8"));
objApp.MapPost("/cgi-bin/{strPage:regex(^(wstest2|ws2)\\.vps$)}", async (HttpRequest objRequest) =>
    Results.Text(objVanco.Answer(await new StreamReader(objRequest.Body).ReadToEndAsync()), "text/xml"));
objApp.MapGet("/people/{strID}", (HttpRequest objRequest, string strID) =>
    objUnite.Get(objRequest.Headers.Authorization.ToString(), strID));
objApp.MapPut("/people/{strID}", async (HttpRequest objRequest, string strID) =>
    objUnite.Put(objRequest.Headers.Authorization.ToString(), strID, await new StreamReader(objRequest.Body).ReadToEndAsync()));

objApp.Run();
