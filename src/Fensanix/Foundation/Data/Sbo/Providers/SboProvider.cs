/*
 * The base of the providers; it holds the connection their commands run on.
 */
namespace Fensanix.Foundation.Data.Sbo.Providers
{
	public class SboProvider
	{
		/// <summary>
		/// This constructor leaves Connection null.
		/// </summary>
		public SboProvider()
		{
		}

		public SboProvider( PmxDbConnection connection )
		{
			Connection = connection;
		}

		protected PmxDbConnection Connection { get; private set; }
	}
}
