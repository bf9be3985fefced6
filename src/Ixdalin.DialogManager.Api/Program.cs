namespace Ixdalin.DialogManager.Api
{
    using Autofac.Extensions.DependencyInjection;
    using Ixdalin.DialogManager.Api.Configuration;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.Extensions.Hosting;

    /// <summary>
    /// Starts the Dialog Manager API.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the API until it is stopped.
        /// </summary>
        /// <param name="args">The command line; its settings override appsettings.json.</param>
        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        /// <summary>
        /// Creates the host: Autofac as its container, Kestrel listening where <c>HttpServer:Endpoints</c> says.
        /// </summary>
        /// <param name="args">The command line; its settings override appsettings.json.</param>
        /// <returns>The host builder.</returns>
        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .UseServiceProviderFactory(new AutofacServiceProviderFactory())
                .ConfigureWebHostDefaults(webBuilder => webBuilder
                    .UseKestrel(options => options.ConfigureKestrel())
                    .UseStartup<Startup>());
    }
}
