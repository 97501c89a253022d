// Stand-in du backend, domaine news : les routes que DranoLixApiClient appelle pour ce domaine.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Pelberia.Mobile;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.Request;
using Pelberia.Mobile.Requests;

namespace Pelberia.Server
{
    public static class NewsRoutes
    {
        public static void Map(WebApplication app, ServerState state)
        {
        }
    }
}
