/*
 * Tracks which user ids have a live session by storing a flag in an injected memory cache,
 * checking only whether the key is present and allowing early removal.
 */
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Generic;

namespace CynoTix.Services
{
    public class SessionManager
    {
        private readonly IMemoryCache _cache;
        private readonly TimeSpan _sessionTimeout = TimeSpan.FromMinutes(30);

        public SessionManager(IMemoryCache cache)
        {
            _cache = cache;
        }

        public void SetSession(string userId)
        {
            // Calling this again for the same id overwrites the entry and restarts its
            // thirty-minute absolute expiry.
            _cache.Set(userId, true, _sessionTimeout);
        }

        public bool IsSessionActive(string userId)
        {
            return _cache.TryGetValue(userId, out _);
        }

        public void RemoveSession(string userId)
        {
            _cache.Remove(userId);
        }
    }

}
