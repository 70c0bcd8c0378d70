/*
 * Looks up keyword and comment strings for a file extension and keeps each result in the shared
 * State cache for twenty minutes. The public getters check the cache first. On a miss they fall
 * back to the keywords provider, passing the current bridge server's token, or null when there is
 * no server.
 */
#pragma warning disable VSTHRD110
#pragma warning disable S1168

namespace BrideDex.Bridge.VisualStudio.Bridge
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using BackOffice.Service;

    using BrideDex.Aura.Cache;
    using BrideDex.Aura.Response;

    /// <summary>
    /// Provides a keywords cache for a particular extension.
    /// </summary>
    public static class KeywordsCache
    {
        #region Methods

        /// <summary>
        /// Gets keywords the keywords for given extension.
        /// </summary>
        /// <param name="extension">Extension.</param>
        /// <returns>Keywords.</returns>
        public static string GetKeywords(string extension)
        {
            // Keys are prefixed by kind, so ".cs" is cached as "Keywords.cs" and never collides
            // with the "Comments.cs" entry from GetComments.
            var key = $"Keywords{extension}";
            var keywords = State.Get(key);
            // Only a missing entry triggers a fetch. The fetched value is then added for twenty
            // minutes, including the empty string returned after a failed lookup.
            if (keywords == null)
            {
                keywords = InternalGetKeywords(extension);
                State.Add(key, keywords, TimeSpan.FromMinutes(20));
            }
            // The as cast yields null if a value that is not a string was stored under this key.
            return keywords as string;
        }

        public static string GetComments(string extension)
        {
            var key = $"Comments{extension}";
            var keywords = State.Get(key);
            if (keywords == null)
            {
                keywords = InternalGetComments(extension);
                State.Add(key, keywords, TimeSpan.FromMinutes(20));
            }
            return keywords as string;
        }

        private static string InternalGetKeywords(string extension)
        {
            var keywords = string.Empty;
            try
            {
                // Any provider exception is swallowed, leaving the empty string as the result.
                keywords =KeywordsProvider.GetKeywords(Model.BridgeServer.CurrentBridgeServer?.Token, extension);
            }
            catch (Exception)
            {
            }
            return keywords;
        }

        private static string InternalGetComments(string extension)
        {
            var keywords = string.Empty;
            try
            {
                keywords = KeywordsProvider.GetComments(Model.BridgeServer.CurrentBridgeServer?.Token, extension);
            }
            catch (Exception)
            {
            }
            return keywords;
        }

        private static string InternalGetKeywordsFromServer(string extension)
        {
            var keywords = string.Empty;
            try
            {
                var parameters = new List<object> { Path.GetExtension(extension) };
                var response = BridgeRedirector.ForwardCalls("BackOffice.Service.KeywordsProvider, BackOffice.Service", "GetKeywords", parameters);
                if (response.Success)
                {
                    keywords = (string)response.Rows[0];
                }
            }
            catch (Exception)
            {
            }
            return keywords;
        }

        #endregion
    }
}
