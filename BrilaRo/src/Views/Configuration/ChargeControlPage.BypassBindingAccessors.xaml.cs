/*
 * Static accessor functions that read and write values on a ChargeControlPageViewModel along fixed
 * property paths: the view model itself, its ControlCharge model, and that model's Setup or Status
 * schema. Each bound value has a getter that returns a (value, resolved) tuple and one or more
 * Source methods that return each object along the path. Every entry except the numpad commands
 * also has a setter. Getters and setters check each link of the path for null and stop quietly at
 * the first missing one, while Source methods below the root dereference the path directly. No
 * state is kept; every method is static and touches only the view model passed in.
 */
namespace BrilaRo.Views.Configuration
{
	using Microsoft.Maui.Controls.Xaml;
	using BrilaRo.ViewModels.Configuration;
	using BrilaRo.Views;
	
	/// <summary>
	/// ChargeControlPage xaml code behind
	/// </summary>
	public partial class ChargeControlPage : PageBase
	{
		/// <summary>
		/// Returns the view model itself as the root object of the first binding path.
		/// </summary>
		private static object LeadingBindingSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// Reads IsEdit straight off the view model, a one-link path. The tuple's second item
		/// reports whether the path resolved: a null view model gives (false, false), while a real
		/// IsEdit of false gives (false, true). Callers must read the flag to tell these apart.
		/// </summary>
		private static (bool, bool) GetIsEditInitialBypassAmp(
			ChargeControlPageViewModel a)
		{
			// Casting a null reference to the same class does not throw, so doing the cast before
			// the null test is harmless.
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				bool b = c.IsEdit;
				return (b, true);
			}
			return default((bool, bool));
		}
		
		/// <summary>
		/// Writes IsEdit back to the view model; with a null view model the value is dropped
		/// without error.
		/// </summary>
		private static void SetIsEditInitialBypassAmp(
			ChargeControlPageViewModel a,
			bool b)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				c.IsEdit = b;
				return;
			}
		}
		
		/// <summary>
		/// Root object for the IsEdit path; it is the same instance that the getter reads.
		/// </summary>
		private static object IsEditInitialBypassAmpSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// Walks view model → ControlCharge → Setup and reads InitalBypassAmp from the setup
		/// schema. A null at any of the three links gives (0m, false), the default for a decimal
		/// tuple. For example, a view model whose ControlCharge is null returns (0m, false), not a
		/// stored zero with true.
		/// </summary>
		private static (decimal, bool) GetInitialBypassAmp(
			ChargeControlPageViewModel a)
		{
			// The single object variable is reused for each link and cast back to the right type
			// before the next member access.
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						decimal b = ((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).InitalBypassAmp;
						return (b, true);
					}
				}
			}
			return default((decimal, bool));
		}
		
		/// <summary>
		/// Mirror of the getter: follows the same three links and assigns InitalBypassAmp only when
		/// the view model, ControlCharge and Setup are all non-null; otherwise it does nothing.
		/// </summary>
		private static void SetInitialBypassAmp(
			ChargeControlPageViewModel a,
			decimal b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).InitalBypassAmp = b;
						return;
					}
				}
			}
		}
		
		/// <summary>
		/// First of three Source methods for the InitalBypassAmp path; together they return the
		/// root, the ControlCharge model and the Setup schema, one object per link.
		/// </summary>
		private static object InitialBypassAmpSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// Has no null check, so it needs a non-null view model; a null one throws
		/// NullReferenceException.
		/// </summary>
		private static object InitialBypassAmpControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		/// <summary>
		/// Needs both the view model and ControlCharge to be non-null, because it dereferences both
		/// of them directly.
		/// </summary>
		private static object InitialBypassAmpSetupSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge.Setup;
		}
		
		/// <summary>
		/// BypassMin lives on ControlChargeModel itself, so this path has only two links. A null
		/// view model or ControlCharge gives (null, false).
		/// </summary>
		private static (string, bool) GetBypassMin(
			ChargeControlPageViewModel a)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					string b = ((Garlelio.Data.Models.ControlChargeModel)c).BypassMin;
					return (b, true);
				}
			}
			return default((string, bool));
		}
		
		/// <summary>
		/// Assigns BypassMin only when ControlCharge exists; no Setup or Status link is involved.
		/// </summary>
		private static void SetBypassMin(
			ChargeControlPageViewModel a,
			string b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					((Garlelio.Data.Models.ControlChargeModel)c).BypassMin = b;
					return;
				}
			}
		}
		
		private static object BypassMinSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// Second and last Source for the BypassMin path; it throws when the view model is null.
		/// </summary>
		private static object BypassMinControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		/// <summary>
		/// Same IsEdit read as the earlier getter, kept as a separate entry for another bound
		/// element. Changing IsEdit's meaning affects all of these IsEdit entries together.
		/// </summary>
		private static (bool, bool) GetIsEditBypassLimPower(
			ChargeControlPageViewModel a)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				bool b = c.IsEdit;
				return (b, true);
			}
			return default((bool, bool));
		}
		
		/// <summary>
		/// Writes IsEdit; any element bound through this setter changes the edit state for every
		/// other IsEdit entry as well.
		/// </summary>
		private static void SetIsEditBypassLimPower(
			ChargeControlPageViewModel a,
			bool b)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				c.IsEdit = b;
				return;
			}
		}
		
		private static object IsEditBypassLimPowerSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// Reads AllowBypassLimPower from the Setup schema through the same three-link,
		/// null-checked walk. A missing link yields (false, false).
		/// </summary>
		private static (bool, bool) GetAllowBypassLimPower(
			ChargeControlPageViewModel a)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						bool b = ((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).AllowBypassLimPower;
						return (b, true);
					}
				}
			}
			return default((bool, bool));
		}
		
		/// <summary>
		/// Assigns AllowBypassLimPower only when all three links are present.
		/// </summary>
		private static void SetAllowBypassLimPower(
			ChargeControlPageViewModel a,
			bool b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).AllowBypassLimPower = b;
						return;
					}
				}
			}
		}
		
		private static object AllowBypassLimPowerSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		private static object AllowBypassLimPowerControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		/// <summary>
		/// Precondition: the view model and ControlCharge are non-null, because there is no null
		/// check.
		/// </summary>
		private static object AllowBypassLimPowerSetupSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge.Setup;
		}
		
		/// <summary>
		/// Unlike the Setup paths, this walk ends at ControlCharge.Status, a
		/// ControlChargeStatusSchema, and reads hasCellsAboveFinalBypass. A null Status, like any
		/// other missing link, gives (false, false).
		/// </summary>
		private static (bool, bool) GetHasCellsAboveFinalBypass(
			ChargeControlPageViewModel a)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Status;
					if ((object)c != null)
					{
						bool b = ((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeStatusSchema)c).hasCellsAboveFinalBypass;
						return (b, true);
					}
				}
			}
			return default((bool, bool));
		}
		
		/// <summary>
		/// Writes hasCellsAboveFinalBypass into the Status schema, so a change through this setter
		/// alters status data rather than setup data.
		/// </summary>
		private static void SetHasCellsAboveFinalBypass(
			ChargeControlPageViewModel a,
			bool b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Status;
					if ((object)c != null)
					{
						((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeStatusSchema)c).hasCellsAboveFinalBypass = b;
						return;
					}
				}
			}
		}
		
		private static object HasCellsAboveFinalBypassSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		private static object HasCellsAboveFinalBypassControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		/// <summary>
		/// Returns the Status schema as the third object on this path; it throws if the view model
		/// or ControlCharge is null.
		/// </summary>
		private static object HasCellsAboveFinalBypassStatusSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge.Status;
		}
		
		/// <summary>
		/// Exposes the view model's ShowNumpadCommand, which is typed on NumPadListType. There is
		/// no matching setter, so this value only flows from the view model outward.
		/// </summary>
		private static (CommunityToolkit.Mvvm.Input.IRelayCommand<Garlelio.Data.Models.NumPadListType>, bool)
		GetFinalBypassNumpadCommand(
			ChargeControlPageViewModel a)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				CommunityToolkit.Mvvm.Input.IRelayCommand<Garlelio.Data.Models.NumPadListType> b =
					c.ShowNumpadCommand;
				return (b, true);
			}
			return default((CommunityToolkit.Mvvm.Input.IRelayCommand<Garlelio.Data.Models.NumPadListType>, bool));
		}
		
		/// <summary>
		/// Root object for the command path; changes to ShowNumpadCommand are looked up on this
		/// instance.
		/// </summary>
		private static object FinalBypassNumpadCommandSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// Another IsEdit read for a separate bound element, with the same null handling as the
		/// other IsEdit getters.
		/// </summary>
		private static (bool, bool) GetIsEditFinalBypassAmp(
			ChargeControlPageViewModel a)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				bool b = c.IsEdit;
				return (b, true);
			}
			return default((bool, bool));
		}
		
		private static void SetIsEditFinalBypassAmp(
			ChargeControlPageViewModel a,
			bool b)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				c.IsEdit = b;
				return;
			}
		}
		
		private static object IsEditFinalBypassAmpSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// Reads FinalBypassAmp from the Setup schema. A null at any link gives (0m, false),
		/// following the same pattern as InitalBypassAmp.
		/// </summary>
		private static (decimal, bool) GetFinalBypassAmp(
			ChargeControlPageViewModel a)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						decimal b = ((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).FinalBypassAmp;
						return (b, true);
					}
				}
			}
			return default((decimal, bool));
		}
		
		/// <summary>
		/// Assigns FinalBypassAmp only when the full three-link path exists; otherwise the value is
		/// dropped.
		/// </summary>
		private static void SetFinalBypassAmp(
			ChargeControlPageViewModel a,
			decimal b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).FinalBypassAmp = b;
						return;
					}
				}
			}
		}
		
		private static object FinalBypassAmpSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		private static object FinalBypassAmpControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		/// <summary>
		/// Third Source for the FinalBypassAmp path; it dereferences ControlCharge without a check.
		/// </summary>
		private static object FinalBypassAmpSetupSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge.Setup;
		}
		
		/// <summary>
		/// Reads the string BypassMax directly from ControlChargeModel. If the model is present,
		/// the result is (BypassMax, true) even when BypassMax itself is null.
		/// </summary>
		private static (string, bool) GetBypassMax(
			ChargeControlPageViewModel a)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					string b = ((Garlelio.Data.Models.ControlChargeModel)c).BypassMax;
					return (b, true);
				}
			}
			return default((string, bool));
		}
		
		/// <summary>
		/// Assigns BypassMax on the model when ControlCharge exists. A null string is stored as
		/// given.
		/// </summary>
		private static void SetBypassMax(
			ChargeControlPageViewModel a,
			string b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					((Garlelio.Data.Models.ControlChargeModel)c).BypassMax = b;
					return;
				}
			}
		}
		
		private static object BypassMaxSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		private static object BypassMaxControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		/// <summary>
		/// IsEdit getter for a further bound element; it behaves like the earlier IsEdit getters.
		/// </summary>
		private static (bool, bool) GetIsEditBypassComplete(
			ChargeControlPageViewModel a)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				bool b = c.IsEdit;
				return (b, true);
			}
			return default((bool, bool));
		}
		
		private static void SetIsEditBypassComplete(
			ChargeControlPageViewModel a,
			bool b)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				c.IsEdit = b;
				return;
			}
		}
		
		private static object IsEditBypassCompleteSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// Reads AllowBypassComplete from Setup, with each of the three links checked in turn.
		/// </summary>
		private static (bool, bool) GetAllowBypassComplete(
			ChargeControlPageViewModel a)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						bool b = ((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).AllowBypassComplete;
						return (b, true);
					}
				}
			}
			return default((bool, bool));
		}
		
		/// <summary>
		/// Assigns AllowBypassComplete, and only when the view model, ControlCharge and Setup are
		/// all present.
		/// </summary>
		private static void SetAllowBypassComplete(
			ChargeControlPageViewModel a,
			bool b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).AllowBypassComplete = b;
						return;
					}
				}
			}
		}
		
		private static object AllowBypassCompleteSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		private static object AllowBypassCompleteControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		private static object AllowBypassCompleteSetupSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge.Setup;
		}
		
		/// <summary>
		/// Reads hasBypassSessionLo from the Status schema. A null Status yields (false, false)
		/// rather than throwing.
		/// </summary>
		private static (bool, bool) GetHasBypassSessionLo(
			ChargeControlPageViewModel a)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Status;
					if ((object)c != null)
					{
						bool b = ((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeStatusSchema)c).hasBypassSessionLo;
						return (b, true);
					}
				}
			}
			return default((bool, bool));
		}
		
		/// <summary>
		/// Stores hasBypassSessionLo into Status; nothing is written if any link is null.
		/// </summary>
		private static void SetHasBypassSessionLo(
			ChargeControlPageViewModel a,
			bool b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Status;
					if ((object)c != null)
					{
						((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeStatusSchema)c).hasBypassSessionLo = b;
						return;
					}
				}
			}
		}
		
		private static object HasBypassSessionLoSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		private static object HasBypassSessionLoControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		private static object HasBypassSessionLoStatusSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge.Status;
		}
		
		/// <summary>
		/// HighlightSessionBypass is a bool on ControlChargeModel itself, so only the view model
		/// and ControlCharge are checked.
		/// </summary>
		private static (bool, bool) GetHighlightSessionBypass(
			ChargeControlPageViewModel a)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					bool b = ((Garlelio.Data.Models.ControlChargeModel)c).HighlightSessionBypass;
					return (b, true);
				}
			}
			return default((bool, bool));
		}
		
		/// <summary>
		/// Assigns HighlightSessionBypass on the model when ControlCharge exists.
		/// </summary>
		private static void SetHighlightSessionBypass(
			ChargeControlPageViewModel a,
			bool b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					((Garlelio.Data.Models.ControlChargeModel)c).HighlightSessionBypass = b;
					return;
				}
			}
		}
		
		private static object HighlightSessionBypassSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		private static object HighlightSessionBypassControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		/// <summary>
		/// Returns the same ShowNumpadCommand instance as the other numpad getters, so every numpad
		/// entry shares one command. Any difference between them would have to come from the
		/// NumPadListType parameter passed when the command runs.
		/// </summary>
		private static (CommunityToolkit.Mvvm.Input.IRelayCommand<Garlelio.Data.Models.NumPadListType>, bool)
		GetSessionLoNumpadCommand(
			ChargeControlPageViewModel a)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				CommunityToolkit.Mvvm.Input.IRelayCommand<Garlelio.Data.Models.NumPadListType> b =
					c.ShowNumpadCommand;
				return (b, true);
			}
			return default((CommunityToolkit.Mvvm.Input.IRelayCommand<Garlelio.Data.Models.NumPadListType>, bool));
		}
		
		private static object SessionLoNumpadCommandSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// IsEdit read for another bound element, with the same null handling as the other IsEdit
		/// getters.
		/// </summary>
		private static (bool, bool) GetIsEditBypassSessionLo(
			ChargeControlPageViewModel a)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				bool b = c.IsEdit;
				return (b, true);
			}
			return default((bool, bool));
		}
		
		private static void SetIsEditBypassSessionLo(
			ChargeControlPageViewModel a,
			bool b)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				c.IsEdit = b;
				return;
			}
		}
		
		private static object IsEditBypassSessionLoSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// Reads BypassSessionLo from the Setup schema. This is distinct from the status flag
		/// hasBypassSessionLo read earlier from Status.
		/// </summary>
		private static (decimal, bool) GetBypassSessionLo(
			ChargeControlPageViewModel a)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						decimal b = ((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).BypassSessionLo;
						return (b, true);
					}
				}
			}
			return default((decimal, bool));
		}
		
		/// <summary>
		/// Assigns BypassSessionLo on Setup only when every link is present.
		/// </summary>
		private static void SetBypassSessionLo(
			ChargeControlPageViewModel a,
			decimal b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).BypassSessionLo = b;
						return;
					}
				}
			}
		}
		
		private static object BypassSessionLoSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		private static object BypassSessionLoControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		/// <summary>
		/// Source for the Setup link of the BypassSessionLo path; the view model and ControlCharge
		/// must both be non-null.
		/// </summary>
		private static object BypassSessionLoSetupSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge.Setup;
		}
		
		/// <summary>
		/// Reads the string BypassSession from ControlChargeModel over the two-link path; a null
		/// ControlCharge gives (null, false).
		/// </summary>
		private static (string, bool) GetBypassSession(
			ChargeControlPageViewModel a)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					string b = ((Garlelio.Data.Models.ControlChargeModel)c).BypassSession;
					return (b, true);
				}
			}
			return default((string, bool));
		}
		
		/// <summary>
		/// Assigns BypassSession on the model when ControlCharge exists.
		/// </summary>
		private static void SetBypassSession(
			ChargeControlPageViewModel a,
			string b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					((Garlelio.Data.Models.ControlChargeModel)c).BypassSession = b;
					return;
				}
			}
		}
		
		private static object BypassSessionSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		private static object BypassSessionControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		/// <summary>
		/// IsEdit getter for another bound element, with the same null handling as the others.
		/// </summary>
		private static (bool, bool) GetIsEditAllowBypassSession(
			ChargeControlPageViewModel a)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				bool b = c.IsEdit;
				return (b, true);
			}
			return default((bool, bool));
		}
		
		private static void SetIsEditAllowBypassSession(
			ChargeControlPageViewModel a,
			bool b)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				c.IsEdit = b;
				return;
			}
		}
		
		private static object IsEditAllowBypassSessionSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// Reads AllowBypassSession from the Setup schema, following the three-link null-checked
		/// pattern.
		/// </summary>
		private static (bool, bool) GetAllowBypassSession(
			ChargeControlPageViewModel a)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						bool b = ((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).AllowBypassSession;
						return (b, true);
					}
				}
			}
			return default((bool, bool));
		}
		
		/// <summary>
		/// Assigns AllowBypassSession only when the view model, ControlCharge and Setup are all
		/// non-null.
		/// </summary>
		private static void SetAllowBypassSession(
			ChargeControlPageViewModel a,
			bool b)
		{
			object c = (object)a;
			if ((object)a != null)
			{
				c = ((ChargeControlPageViewModel)c).ControlCharge;
				if ((object)c != null)
				{
					c = ((Garlelio.Data.Models.ControlChargeModel)c).Setup;
					if ((object)c != null)
					{
						((Garlelio.Core.ToolkitBase.Data.Schema.ControlChargeSetupSchema)c).AllowBypassSession = b;
						return;
					}
				}
			}
		}
		
		private static object AllowBypassSessionSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		private static object AllowBypassSessionControlChargeSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge;
		}
		
		/// <summary>
		/// Third Source for the AllowBypassSession path; it throws when ControlCharge is null.
		/// </summary>
		private static object AllowBypassSessionSetupSource(
			ChargeControlPageViewModel a)
		{
			return (object)a.ControlCharge.Setup;
		}
		
		/// <summary>
		/// Third numpad-command getter; it also yields ShowNumpadCommand and has no setter.
		/// </summary>
		private static (CommunityToolkit.Mvvm.Input.IRelayCommand<Garlelio.Data.Models.NumPadListType>, bool)
		GetSessionNumpadCommand(
			ChargeControlPageViewModel a)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				CommunityToolkit.Mvvm.Input.IRelayCommand<Garlelio.Data.Models.NumPadListType> b =
					c.ShowNumpadCommand;
				return (b, true);
			}
			return default((CommunityToolkit.Mvvm.Input.IRelayCommand<Garlelio.Data.Models.NumPadListType>, bool));
		}
		
		private static object SessionNumpadCommandSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
		
		/// <summary>
		/// Last IsEdit entry; it reads the same flag as every other IsEdit getter here.
		/// </summary>
		private static (bool, bool) GetIsEditAfterSessionNumpad(
			ChargeControlPageViewModel a)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				bool b = c.IsEdit;
				return (b, true);
			}
			return default((bool, bool));
		}
		
		/// <summary>
		/// Writes IsEdit; a null view model makes this a no-op.
		/// </summary>
		private static void SetIsEditAfterSessionNumpad(
			ChargeControlPageViewModel a,
			bool b)
		{
			ChargeControlPageViewModel c = (ChargeControlPageViewModel)a;
			if ((object)a != null)
			{
				c.IsEdit = b;
				return;
			}
		}
		
		/// <summary>
		/// Root object for the last IsEdit path, returned unchanged.
		/// </summary>
		private static object IsEditAfterSessionNumpadSource(
			ChargeControlPageViewModel a)
		{
			return (object)a;
		}
	}
}
