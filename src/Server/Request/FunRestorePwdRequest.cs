/*
 * Builds a PUT request to "/users/restore" whose only parameter is the login assigned through the
 * Login property.
 */
using System.Collections.Generic;
using Scripts.Slots.Fun.Server.http.impl;
using Server.http;

namespace Server.Request {
    public class FunRestorePwdRequest : FunBaseRequest {
        /// <summary>
        /// Backing store for the write-only Login, read only by this class. It stays null until
        /// Login is assigned, and in that case the "login" parameter is built with null.
        /// </summary>
        private string _login;

        public string Login {
            set {
                _login = value;
            }
        }

        public override RequestMethod GetRequestMethod() {
            return RequestMethod.Put;
        }

        public override IList<HttpRequestParam> CreateRequestParams() {
            List<HttpRequestParam> requestParams = new List<HttpRequestParam>() {
                new HttpRequestParam("login", this._login)
            };

            return requestParams;
        }

        public override string GetRequestPath() {
            return "/users/restore";
        }

        public override string ToString() {
            return string.Format("Login: {0}", this._login);
        }
    }
}
