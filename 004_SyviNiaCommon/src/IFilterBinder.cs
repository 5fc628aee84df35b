using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Binds the members and functions a filter names while FilterCompiler compiles it.
	/// </summary>
	public interface IFilterBinder : IFunctionBinder
	{
	}
}
