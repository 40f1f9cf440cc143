/*
 * Edits a nullable NodaTime LocalDate inside an EditForm by wrapping a Telerik date picker that
 * works on DateTime?. OnParametersSet copies the bound value into internalValue, and the widget's
 * two-way binding keeps internalValue current. The widget's OnChange runs SelectValueAsync, which
 * converts back, raises ValueChanged and notifies the EditContext. A label and a validation
 * message for the parent's bound field are rendered around the widget.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using NodaTime;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms
{
	public class DatePicker : InputBase<LocalDate?>
	{
		[Parameter]
		public string Label { get; set; }

		[Parameter]
		public bool Disabled { get; set; }

		[Parameter]
		public string LabelClass { get; set; } = "col-sm-3";

		[Parameter]
		public string FieldClass { get; set; } = "col-sm";

		/// <summary>
		/// Widget-side copy of Value. It is overwritten from Value on every parameter set, so a
		/// parent re-render replaces whatever the widget held with the bound value.
		/// </summary>
		private DateTime? internalValue;

		protected override void OnParametersSet()
		{
			base.OnParametersSet();

			// ToDateTimeUnspecified gives the date at 00:00 with DateTimeKind.Unspecified.
			internalValue = Value.HasValue ? Value.Value.ToDateTimeUnspecified() : default(DateTime?);
		}

		protected override bool TryParseValueFromString(string value, out LocalDate? result, out string validationErrorMessage)
		{
			// Any string leaves the value as it is and reports no error. The value is set through
			// SelectValueAsync instead.
			result = Value;
			validationErrorMessage = null;

			return true;
		}

		private async Task SelectValueAsync()
		{
			// Value is assigned directly rather than through CurrentValue, so the ValueChanged
			// call and NotifyFieldChanged below are made by hand. FromDateTime keeps the calendar
			// date and drops any time of day.
			Value = internalValue.HasValue ? LocalDate.FromDateTime(internalValue.Value) : default(LocalDate?);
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
			__builder.AddMarkupContent(5, "\n    ");
			__builder.OpenElement(6, "div");
			__builder.AddAttribute(7, "class", FieldClass);
			__builder.OpenComponent<Telerik.Blazor.Components.TelerikDatePicker<DateTime?>>(8);
			__builder.AddAttribute(9, "OnChange", EventCallback.Factory.Create<object>(this, SelectValueAsync));
			__builder.AddAttribute(10, "Enabled", !Disabled);
			__builder.AddAttribute(11, "Value", internalValue);
			__builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, __value => internalValue = __value));
			__builder.AddAttribute(13, "ValueExpression", (Expression<Func<DateTime?>>)(() => internalValue));
			__builder.CloseComponent();
			__builder.AddMarkupContent(14, "\n        ");
			__builder.OpenComponent<ValidationMessage<LocalDate?>>(15);
			// Uses the parent's bound expression, so messages match the model field rather than
			// internalValue.
			__builder.AddAttribute(16, "For", ValueExpression);
			__builder.CloseComponent();
			__builder.CloseElement();
			__builder.CloseElement();
		}
	}
}
