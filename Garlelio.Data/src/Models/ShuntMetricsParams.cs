/*
 * Carries one settable flag, IsEdit, without change notification.
 */
namespace Garlelio.Data.Models;

public class ShuntMetricsParams
{
	public bool IsEdit { get; set; }
}
