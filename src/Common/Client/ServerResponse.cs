/*
 * Copies the network-error flag, HTTP response code and downloaded text out of a UnityWebRequest
 * into a plain value.
 */
using UnityEngine;
using UnityEngine.Networking;
using Common.Models.Results;
using Common.Models.Data;
using Newtonsoft.Json.Linq;

namespace Common.Client
{
	public struct ServerResponse
	{
		public bool netSuccess;
		public long code;
		public string responseText;

		public ServerResponse(UnityWebRequest request)
		{
			netSuccess = !request.isNetworkError;
			code = request.responseCode;
			responseText = request.downloadHandler.text;
		}
	}
}
