/*
 * Posts the stored transaction id as the one form field "transaction_id" to the user transaction
 * path with no other params. The id is set once by the constructor, so each id needs its own
 * request, and ToString shows it in log text.
 */
using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Stores the install's transaction (click) id of the user, named as in RegisterRequest.
	/// </summary>
	public sealed class ChangeTransactionIdRequest : BaseRequest
	{
		private readonly string _transactionId;

		public ChangeTransactionIdRequest(string transactionId)
		{
			// Kept as given. Unlike the cashier requests, a null id is not replaced with an empty
			// string before it becomes the param value.
			_transactionId = transactionId;
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
			return "/v2/user/transaction.json";
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("transaction_id", _transactionId)
			};
		}

		public override string ToString()
		{
			return string.Format("TransactionId: {0}", _transactionId);
		}
	}
}
