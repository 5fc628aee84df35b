/*
 * Interface with two long-valued queries, Position and Size, and two actions, Collate and Abort.
 */
using SyviNia.Common;

using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Code
{
	public interface IReportCollator
	{
		long Position();
		long Size();

		void Collate();
		void Abort();
	}
}
