/*
 * Describes a GET request to "/products/new_year" whose only query data is the version number; the
 * FunBaseRequest machinery reads the method, path and parameters from the overrides below.
 */
using System.Collections.Generic;
using Scripts.Slots.Fun.Server.http.impl;
using Server.http;

namespace Assets.Slots.Fun.Scripts.Server.Request {
    class FunNewYearProductsBundleRequest : FunBaseRequest {
        /// <summary>
        /// Sent as the "version" parameter; it stays 0 when never assigned.
        /// </summary>
        public int Version { get; set; }


        public override RequestMethod GetRequestMethod() {
            return RequestMethod.Get;
        }

        public override string GetRequestPath() {
            return "/products/new_year";
        }

        public override IList<HttpRequestParam> CreateRequestParams() {
            List<HttpRequestParam> requestParams = new List<HttpRequestParam>() {
                new HttpRequestParam("version", this.Version)
            };

            return requestParams;
        }

        public override string ToString() {
            return string.Format("Version: {0}", Version);
        }
    }

}
