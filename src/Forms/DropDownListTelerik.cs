/*
 * Binds a value of ValueType through a Telerik drop-down list whose items are the key/value pairs
 * of a dictionary. The widget's two-way binding writes straight into Value, and its OnChange runs
 * SelectValueAsync. SelectValueAsync raises ValueChanged to the parent and notifies the
 * EditContext. A label and a validation message for the parent's bound field are rendered around
 * the widget.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms
{
	public class DropDownListTelerik<ValueType> : InputBase<ValueType>
	{
		[Parameter]
		public IDictionary<ValueType, string> Data { get; set; }

		[Parameter]
		public string Label { get; set; }

		[Parameter]
		public string DefaultText { get; set; } = "Selezionare un valore";

		[Parameter]
		public string LabelClass { get; set; } = "col-sm-3";

		[Parameter]
		public string FieldClass { get; set; } = "col-sm";

		protected override bool TryParseValueFromString(string value, out ValueType result, out string validationErrorMessage)
		{
			// Text input has no effect: the current value is kept and no error is reported.
			result = Value;
			validationErrorMessage = null;

			return true;
		}

		private async Task SelectValueAsync(object value)
		{
			// A value that is not a ValueType, such as null, becomes default(ValueType). The
			// explicit notification is needed because Value is set directly instead of through
			// CurrentValue.
			Value = value is ValueType selectedInSelectBox ? selectedInSelectBox : default(ValueType);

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
			__builder.OpenComponent<Telerik.Blazor.Components.TelerikDropDownList<KeyValuePair<ValueType, string>, ValueType>>(8);
			__builder.AddAttribute(9, "Data", Data);
			// The pair's Key is bound as the value and its Value is shown as the item text.
			__builder.AddAttribute(10, "ValueField", "Key");
			__builder.AddAttribute(11, "TextField", "Value");
			__builder.AddAttribute(12, "DefaultText", DefaultText);
			__builder.AddAttribute(13, "OnChange", EventCallback.Factory.Create<object>(this, SelectValueAsync));
			__builder.AddAttribute(14, "Value", Value);
			__builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<ValueType>(this, __value => Value = __value));
			// Binds the widget to this component's Value, while the validation message below uses
			// the parent's ValueExpression.
			__builder.AddAttribute(16, "ValueExpression", (Expression<Func<ValueType>>)(() => Value));
			__builder.CloseComponent();
			__builder.AddMarkupContent(17, "\n      ");
			__builder.OpenComponent<ValidationMessage<ValueType>>(18);
			__builder.AddAttribute(19, "For", ValueExpression);
			__builder.CloseComponent();
			__builder.CloseElement();
			__builder.CloseElement();
		}
	}
}
