/*
 * Base for request descriptions: subclasses supply the method, the path, their own parameters and
 * an optional "fields" value.
 */
using System.Collections.Generic;

namespace Server.http.impl
{
	public abstract class BaseRequest
	{	

		public abstract RequestMethod GetRequestMethod();
		
        public abstract string GetRequestPath(); 
       
       	protected BaseRequest()
        {						
        }      
		
		/// <summary>
		/// Takes the subclass list and appends "fields" only when GetRequiredFields is non-null;
		/// the returned list is the same object CreateRequestParams gave.
		/// </summary>
		public List<HttpRequestParam> GetRequestParams()
		{
			List<HttpRequestParam> requestParams = CreateRequestParams();
			
			if (GetRequiredFields() != null)
			{
		   	  requestParams.Add(new HttpRequestParam("fields", GetRequiredFields()));
			}
			
			return requestParams;
		}

       
       	protected abstract string GetRequiredFields();

       	
       	protected abstract List<HttpRequestParam> CreateRequestParams();
        
	}
}
