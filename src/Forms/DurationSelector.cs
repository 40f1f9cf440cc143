/*
 * Edits a nullable NodaTime Duration as two Telerik numeric boxes, one for hours and one for
 * minutes, each with a localized caption. OnParametersSet splits the bound Duration into the hours
 * and minutes fields, and each box's two-way binding updates its own field. Either box's OnChange
 * runs SelectValueAsync, which recombines both fields into a Duration, raises ValueChanged and
 * notifies the EditContext. A parent re-render overwrites both fields from Value.
 */
using System.Linq.Expressions;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using NodaTime;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms
{
	public class DurationSelector : InputBase<Duration?>
	{
		[Parameter]
		public string Label { get; set; }

		[Parameter]
		public bool ShowArrows { get; set; }

		[Inject]
		private ILocalizationHelper ResHelper { get; set; }

		[Parameter]
		public string LabelClass { get; set; } = "col-sm-3";

		[Parameter]
		public string FieldClass { get; set; } = "col-sm";

		/// <summary>
		/// Both null means no duration. If only one is null, it counts as zero when the fields are
		/// recombined.
		/// </summary>
		private int? hours = null;
		private int? minutes = null;

		protected override void OnParametersSet()
		{
			base.OnParametersSet();

			if(Value.HasValue)
			{
				// Hours are floored from TotalHours and minutes is the minute within the hour. So
				// 90 minutes splits into 1 and 30, and 26 hours 5 minutes splits into 26 and 5.
				hours = Convert.ToInt32(Math.Floor(Value.Value.TotalHours));
				minutes = Value.Value.Minutes;
			}
			else
			{
				hours = minutes = null;
			}
		}

		protected override bool TryParseValueFromString(string value, out Duration? result, out string validationErrorMessage)
		{
			result = Value;
			validationErrorMessage = null;

			return true;
		}

		private async Task SelectValueAsync()
		{
			// A value exists if either box has one. Hours 2 with minutes empty gives 120 minutes,
			// and both empty gives null. The manual ValueChanged and NotifyFieldChanged calls are
			// needed because Value is set directly.
			Value = hours.HasValue || minutes.HasValue ? Duration.FromMinutes((hours ?? 0) * 60 + (minutes ?? 0)) : default(Duration?);
			await ValueChanged.InvokeAsync(Value);

			EditContext.NotifyFieldChanged(FieldIdentifier);
		}

		protected override void BuildRenderTree(RenderTreeBuilder __builder)
		{
			__builder.OpenElement(0, "div");
			__builder.AddAttribute(1, "class", "form-group row");
			__builder.OpenElement(2, "label");
			__builder.AddAttribute(3, "class", LabelClass + " col-form-label");
			__builder.AddContent(4, Label);
			__builder.CloseElement();
			__builder.AddMarkupContent(5, "\n   ");
			__builder.OpenElement(6, "div");
			__builder.AddAttribute(7, "class", FieldClass);
			__builder.OpenElement(8, "div");
			__builder.AddAttribute(9, "class", "row");
			__builder.OpenElement(10, "div");
			__builder.AddAttribute(11, "class", "col-sm-2");
			// Captions are looked up by key through the injected localization helper.
			__builder.AddContent(12, ResHelper.GetString("components.ore"));
			__builder.CloseElement();
			__builder.AddMarkupContent(13, "\n         ");
			__builder.OpenElement(14, "div");
			__builder.AddAttribute(15, "class", "col-sm-4");
			// Hours have a lower bound of 0 but no upper bound, so totals longer than a day can be
			// entered.
			__builder.OpenComponent<Telerik.Blazor.Components.TelerikNumericTextBox<int?>>(16);
			__builder.AddAttribute(17, "Format", "0");
			__builder.AddAttribute(18, "Min", 0);
			__builder.AddAttribute(19, "Step", 1);
			__builder.AddAttribute(20, "Arrows", ShowArrows);
			// Both boxes share this handler, so a change in either recomputes the whole duration
			// from both fields.
			__builder.AddAttribute(21, "OnChange", EventCallback.Factory.Create<object>(this, SelectValueAsync));
			__builder.AddAttribute(22, "Value", hours);
			__builder.AddAttribute(23, "ValueChanged", EventCallback.Factory.Create<int?>(this, __value => hours = __value));
			__builder.AddAttribute(24, "ValueExpression", (Expression<Func<int?>>)(() => hours));
			__builder.CloseComponent();
			__builder.CloseElement();
			__builder.AddMarkupContent(25, "\n            ");
			__builder.OpenElement(26, "div");
			__builder.AddAttribute(27, "class", "col-sm-2");
			__builder.AddContent(28, ResHelper.GetString("components.minuti"));
			__builder.CloseElement();
			__builder.AddMarkupContent(29, "\n         ");
			__builder.OpenElement(30, "div");
			__builder.AddAttribute(31, "class", "col-sm-4");
			__builder.OpenComponent<Telerik.Blazor.Components.TelerikNumericTextBox<int?>>(32);
			__builder.AddAttribute(33, "Format", "0");
			// Minutes are limited to 0 through 59; amounts of an hour or more are entered in the
			// hours box.
			__builder.AddAttribute(34, "Max", 59);
			__builder.AddAttribute(35, "Min", 0);
			__builder.AddAttribute(36, "Step", 1);
			__builder.AddAttribute(37, "Arrows", ShowArrows);
			__builder.AddAttribute(38, "OnChange", EventCallback.Factory.Create<object>(this, SelectValueAsync));
			__builder.AddAttribute(39, "Value", minutes);
			__builder.AddAttribute(40, "ValueChanged", EventCallback.Factory.Create<int?>(this, __value => minutes = __value));
			__builder.AddAttribute(41, "ValueExpression", (Expression<Func<int?>>)(() => minutes));
			__builder.CloseComponent();
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.CloseElement();
		}
	}
}
