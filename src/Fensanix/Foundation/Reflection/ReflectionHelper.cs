namespace Fensanix.Foundation.Reflection
{
	using System;

	public static class ReflectionHelper
	{
		/// <summary>
		/// "Full.Type.Name, AssemblyName", which Type.GetType loads again.
		/// </summary>
		public static string GetTypeAndAssemblyName( Type type )
		{
			return type.FullName + ", " + type.Assembly.GetName().Name;
		}
	}
}
