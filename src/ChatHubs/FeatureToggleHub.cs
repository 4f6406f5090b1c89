/*
 * SignalR hub that clients can connect to; it defines no methods, and its connect handler only
 * runs the base behaviour.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using static CynoTix.Models.CommonModel;

namespace CynoTix.ChatHubs
{
    public class FeatureToggleHub : Hub
    {
        public override async Task OnConnectedAsync()
        {
            await base.OnConnectedAsync();
        }
    }

}
