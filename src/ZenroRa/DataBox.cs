namespace ZenroRa
{
	// The account of the DataBox error-report store; DallenexClientAPI builds beside it the report
	// (dbJSON) that a failed request would carry to it.
	public class DataBox
	{
		private readonly string key;
		private readonly string secret;
		
		public DataBox(string key, string secret) {
			
			this.key = key;
			this.secret = secret;
		}
	}
}
