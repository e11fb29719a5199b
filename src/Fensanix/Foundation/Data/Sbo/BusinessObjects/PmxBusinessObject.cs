namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
	using System;

	/// <summary>
	/// A row of the company database; its public properties are the table's columns, by name.
	/// </summary>
	public abstract class PmxBusinessObject : IDisposable
	{
		public void Dispose()
		{
		}
	}
}
