/*
 * Builds a POST request to "/users/bundle-version" with a single "version" parameter taken from
 * the write-only Version property.
 */
using System.Collections.Generic;
using Scripts.Slots.Fun.Server.http.impl;
using Server.http;

namespace Server.Request {
    public class FunUpdateUserBundleVersionRequest : FunBaseRequest {
        /// <summary>
        /// Unlike the int Version of the bundle-fetch requests, this version is a string. It stays
        /// null until Version is set, and that null then goes into the parameter.
        /// </summary>
        private string _version;

        public string Version {
            set {
                this._version = value;
            }
        }

        public override RequestMethod GetRequestMethod() {
            return RequestMethod.Post;
        }

        public override IList<HttpRequestParam> CreateRequestParams() {
            List<HttpRequestParam> requestParams = new List<HttpRequestParam>() {
                new HttpRequestParam("version", this._version)
            };

            return requestParams;
        }

        public override string GetRequestPath() {
            return "/users/bundle-version";
        }

        public override string ToString() {
            return string.Format("Version: {0}", this._version);
        }
    }
}
