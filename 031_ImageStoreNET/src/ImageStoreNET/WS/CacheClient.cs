namespace ImageStoreNET.WS
{
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	using System.Web.Services.Protocols;
	using System.Web.Services;
	using System.Web.Services.Description;


	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="CacheClientSoap", Namespace="http://schemas.episerver.com/WebServices/v4/")]
	public class CacheClient : System.Web.Services.Protocols.SoapHttpClientProtocol 
	{
		
		private System.Threading.SendOrPostCallback RemoveOperationCompleted;
		
		private string _remoteSitName;

		/// <summary>
		///  The name of the remote site.
		/// </summary>
		public string RemoteSiteName
		{
			get { return _remoteSitName; }
			set { _remoteSitName = value; }
		}
		/// <remarks/>
		public CacheClient(EPiServer.DataAbstraction.RemoteSite site)
		{
			if (site != null)
			{
				this.Url = site.Url + "/ImageStoreNET/WS/CacheService.asmx";
				this.RemoteSiteName = site.Name;

			    this.PreAuthenticate = true;
			    this.Credentials = site;
			}
		}

        /// <remarks/>
        public CacheClient(EPiServer.DataAbstraction.RemoteSite site, string ServicePath)
        {
            if (site != null)
            {
                this.Url = site.Url + ServicePath;
                this.RemoteSiteName = site.Name;

                this.PreAuthenticate = true;
                this.Credentials = site;
            }
        }
        
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.episerver.com/WebServices/v4/Remove", RequestNamespace="http://schemas.episerver.com/WebServices/v4/", ResponseNamespace="http://schemas.episerver.com/WebServices/v4/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void Remove(int type, int id) {
			this.Invoke("Remove", new object[] {
						type,
						id});
		}
		
		/// <remarks/>
		public System.IAsyncResult BeginRemove(int type, int id, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("Remove", new object[] {
						type,
						id}, callback, asyncState);
		}
		
		/// <remarks/>
		public void EndRemove(System.IAsyncResult asyncResult) {
			this.EndInvoke(asyncResult);
		}
		
		/// <remarks/>
		public void RemoveAsync(int type, int id) {
			this.RemoveAsync(type, id, null);
		}
		
		/// <remarks/>
		public void RemoveAsync(int type, int id, object userState) {
			if ((this.RemoveOperationCompleted == null)) {
				this.RemoveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveOperationCompleted);
			}
			this.InvokeAsync("Remove", new object[] {
						type,
						id}, this.RemoveOperationCompleted, userState);
		}
		
		private void OnRemoveOperationCompleted(object arg) {
			if ((this.RemoveCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.RemoveCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		/// <remarks/>
		public new void CancelAsync(object userState) {
			base.CancelAsync(userState);
		}
        /// <remarks/>
        public event RemoveCompletedEventHandler RemoveCompleted;
	}
}
