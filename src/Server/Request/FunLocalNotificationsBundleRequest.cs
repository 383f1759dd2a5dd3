/*
 * Describes a GET request to "/notifications/list" whose only parameter is the version number; the
 * base request type reads the method, path and parameters from these overrides.
 */
using System.Collections.Generic;
using Scripts.Slots.Fun.Server.http.impl;
using Server.http;

namespace Server.Request {
    public class FunLocalNotificationsBundleRequest : FunBaseRequest {
        /// <summary>
        /// This is an int that is sent as it stands, so an unset value goes out as 0.
        /// </summary>
        public int Version { get; set; }

        public override RequestMethod GetRequestMethod() {
            return RequestMethod.Get;
        }

        public override IList<HttpRequestParam> CreateRequestParams() {
            List<HttpRequestParam> requestParams = new List<HttpRequestParam>() {
                new HttpRequestParam("version", this.Version)
            };

            return requestParams;
        }

        public override string GetRequestPath() {
            return "/notifications/list";
        }

        public override string ToString() {
            return string.Format("Version: {0}", this.Version);
        }
    }
}
