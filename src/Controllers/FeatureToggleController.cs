/*
 * Keeps a database table of named on/off features behind a JSON API. The GET action seeds a fixed
 * starting set when the table is empty, then returns every stored row as page/allowed pairs. The
 * POST action changes one feature's flag, saves it, and then broadcasts the change to connected
 * SignalR clients through the injected hub context. Both actions use the same injected database
 * context, and the broadcast is sent only after the save returns, so clients hear of a change only
 * once it is stored.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using CynoTix.ChatHubs;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Helper;
using CynoTix.Interfaces;
using CynoTix.RMSAPIS.Model.RequestDTO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;

namespace CynoTix.Controllers
{
    [ApiController]
    [Route("api/features")]
    public class FeatureToggleController : ControllerBase
    {
        private readonly ApplicationDbContext _context;
        /// <summary>
        /// The hub context lets this controller push messages to clients from outside a hub method.
        /// </summary>
        private readonly IHubContext<FeatureToggleHub> _hubContext;
        public FeatureToggleController(ApplicationDbContext context, IHubContext<FeatureToggleHub> hubContext)
        {
            _context = context;
            _hubContext = hubContext;
        }

        /// <summary>
        /// Exposes the same hub context instance that the constructor received.
        /// </summary>
        public IHubContext<FeatureToggleHub> HubContext => _hubContext;

        [HttpGet("get")]
        public async Task<IActionResult> Get()
        {
            // Seeding depends on the table holding no rows at all, so a non-empty table gets none
            // of the defaults: a table holding only "faq" returns a single entry.
            if (!(await _context.FeatureToggles.AnyAsync()))
            {
                // Fourteen defaults, of which four start enabled: aboutEservices, profile,
                // contactUs and biometricAuth.
                List<FeatureToggle> initialFeatures = new List<FeatureToggle>
                {
                    new FeatureToggle
                    {   FeatureName = "dashboard",
                        IsEnabled = false
                    },
                    new FeatureToggle
                    {   FeatureName = "accountManager",
                        IsEnabled = false
                    },
                    new FeatureToggle
                    {   FeatureName = "aboutEservices",
                        IsEnabled = true
                    },
                    new FeatureToggle
                    {   FeatureName = "faq",
                        IsEnabled = false
                    },
                    new FeatureToggle
                    {   FeatureName = "logIncident",
                        IsEnabled = false
                    },
                    new FeatureToggle
                    {   FeatureName = "informalBusiness",
                        IsEnabled = false
                    },
                    new FeatureToggle
                    {   FeatureName = "proofOfPayment",
                        IsEnabled = false
                    },
                    new FeatureToggle
                    {   FeatureName = "paymentArrangement",
                        IsEnabled = false
                    },
                    new FeatureToggle
                    {   FeatureName = "water",
                        IsEnabled = false
                    },
                    new FeatureToggle
                    {   FeatureName = "electricity",
                        IsEnabled = false
                    },
                    new FeatureToggle
                    {   FeatureName = "support",
                        IsEnabled = false
                    },
                    new FeatureToggle
                    {
                        FeatureName = "profile",
                        IsEnabled = true
                    },
                    new FeatureToggle
                    {
                        FeatureName = "contactUs",
                        IsEnabled = true
                    },
                    new FeatureToggle
                    {
                        FeatureName = "biometricAuth",
                        IsEnabled = true
                    }
                };
                // All defaults are queued together and written by the one SaveChangesAsync call
                // that follows.
                _context.FeatureToggles.AddRange(initialFeatures);
                await _context.SaveChangesAsync();
            }
            // The projection runs as part of the database query and renames the columns to page
            // and allowed for the client.
            var features = await _context.FeatureToggles.Select(x => new FeatureToggleDTO
            {
                page = x.FeatureName,
                allowed = x.IsEnabled
            }).ToListAsync();
            return Ok(features);
        }

        [HttpPost("toggle")]
        [AdminSessionExpire]
        public async Task<IActionResult> Toggle([FromBody] FeatureToggle toggle)
        {
            try
            {
                // Only FeatureName from the body is used to find the row, and if several rows
                // share the name the first match is taken.
                FeatureToggle feature = await _context.FeatureToggles.FirstOrDefaultAsync(f => f.FeatureName == toggle.FeatureName);
                if (feature != null)
                {
                    // Only IsEnabled is copied onto the tracked entity, so the save writes just
                    // that change.
                    feature.IsEnabled = toggle.IsEnabled;
                    await _context.SaveChangesAsync();
                    // Clients must listen for the "FeatureToggled" method, which carries the name
                    // as sent and the new state.
                    await _hubContext.Clients.All.SendAsync("FeatureToggled", toggle.FeatureName, toggle.IsEnabled);
                    return Ok(new { success = true });
                }
                // An unknown name saves nothing and sends nothing.
                return NotFound(new
                {
                    success = false,
                    message = "Feature not found"
                });
            }
            catch (Exception ex)
            {
                // Covers the lookup, the save and the broadcast, so a broadcast failure after a
                // successful save still answers 500 while the new value stays stored.
                return StatusCode(500, new
                {
                    success = false,
                    message = ex.Message
                });
            }
        }
    }
}
