// Stand-in du backend : l'hôte web, un aiguillage par domaine (Routes/*.cs), une requête à la fois sur l'état.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Pelberia.Server
{
    public sealed class BackendServer : IDisposable
    {
        private readonly WebApplication app;

        private BackendServer(WebApplication app, ServerState state)
        {
            this.app = app;
            State = state;
        }

        public ServerState State { get; }

        public string Address => app.Urls.First();

        public static BackendServer Start(int port, string seedPath)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.WebHost.ConfigureKestrel(options => options.AllowSynchronousIO = true);
            var app = builder.Build();
            var state = new ServerState(seedPath);
            var gate = new SemaphoreSlim(1);

            app.Use(async (context, next) =>
            {
                await gate.WaitAsync();
                try
                {
                    context.Items[Api.UserKey] = state.FromToken(context.Request.Headers.Authorization);
                    await next();
                }
                catch (UnauthorizedAccessException)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                }
                catch (KeyNotFoundException ex)
                {
                    await context.Response.WriteAsync(Newtonsoft.Json.JsonConvert.SerializeObject(new Pelberia.Mobile.ResultData<object>(ex.Message)));
                }
                finally
                {
                    gate.Release();
                }
            });

            ShellRoutes.Map(app, state);
            NewsRoutes.Map(app, state);
            TrainingRoutes.Map(app, state);
            TimeRoutes.Map(app, state);
            ProfileRoutes.Map(app, state);

            app.StartAsync().GetAwaiter().GetResult();
            return new BackendServer(app, state);
        }

        public void WaitForShutdown() => app.WaitForShutdown();

        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();
    }
}
