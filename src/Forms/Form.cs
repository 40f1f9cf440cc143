/*
 * Wraps an EditForm with FluentValidation for a model of ItemType, renders caller-supplied fields
 * and, unless told not to, the standard form buttons. The EditContext comes from the parameter, or
 * from a new context built around Item in SetParametersAsync when Item is set. Submission goes
 * through OnSubmit, which calls OnSave, calls OnNotModified or does nothing, depending on
 * modification and validation.
 */
using Blazored.FluentValidation;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms
{
	public class Form<ItemType> : ComponentBase
	{
		[Parameter]
		public Guid Id { get; set; }

		[Parameter]
		public ItemType Item { get; set; }

		[Parameter]
		public EditContext EditContext { get; set; }

		[Parameter]
		public RenderFragment<ItemType> Fields { get; set; }

		[Parameter]
		public EventCallback<ItemType> OnSave { get; set; }

		[Parameter]
		public EventCallback OnNotModified { get; set; }

		[Parameter]
		public EventCallback OnCancel { get; set; }

		[Parameter]
		public EventCallback OnSubmitButtonClicked { get; set; }

		[Parameter]
		public string SubmitButtonText { get; set; }

		[Parameter]
		public bool HideCancelButton { get; set; }

		[Parameter]
		public bool UseExternalButtons { get; set; }

		[Parameter]
		public bool SubmitOnlyIfModified { get; set; }

		[Inject]
		private ILocalizationHelper ResHelper { get; set; }

		[Parameter]
		public string SubmitButtonClass { get; set; } = string.Empty;

		/// <summary>
		/// Extra attributes splatted onto the EditForm. They are filled once in OnInitialized.
		/// </summary>
		private IDictionary<string, object> attributes = new Dictionary<string, object> { };

		public override async Task SetParametersAsync(ParameterView parameterView)
		{
			await base.SetParametersAsync(parameterView);

			// Compares references. A new context, with fresh modification and validation state, is
			// made whenever Item is a different object than the current model, replacing any
			// EditContext passed for another model. With no Item, the given EditContext is used as
			// is.
			if (Item != null && EditContext?.Model != (object)Item)
			{
				EditContext = new EditContext(Item);
			}
		}

		protected override void OnInitialized()
		{
			// An empty Guid adds no id, so the form then has no id attribute.
			if (Id != Guid.Empty)
			{
				attributes.Add("id", Id);
			}
		}

		/// <summary>
		/// Bound to EditForm's plain OnSubmit, so validation is run here by hand.
		/// </summary>
		private async Task OnSubmit(EditContext editContext)
		{
			// With SubmitOnlyIfModified unset, every submit goes on to validation. When it is set
			// and nothing changed, OnNotModified runs if it has a handler, and OnSave is skipped.
			// A failed validation invokes neither callback.
			if (!SubmitOnlyIfModified || editContext.IsModified())
			{
				if (editContext.Validate())
				{
					await OnSave.InvokeAsync((ItemType)editContext.Model);
				}
			}
			else if (OnNotModified.HasDelegate)
			{
				await OnNotModified.InvokeAsync(null);
			}
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// Nothing renders until an EditContext exists, either from the parameter or from Item.
			if (EditContext != null)
			{
				builder.OpenComponent<EditForm>(0);
				builder.AddAttribute(1, "EditContext", EditContext);
				builder.AddMultipleAttributes(2, attributes);
				builder.AddAttribute(3, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, OnSubmit));
				builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => builder2 =>
				{
					builder2.OpenComponent<FluentValidationValidator>(5);
					builder2.CloseComponent();

					if (Fields != null)
					{
						// Fields receives the context's model, which is Item whenever Item was
						// given.
						builder2.AddContent(6, Fields((ItemType)EditContext.Model));
					}

					// When UseExternalButtons is true, no buttons are rendered inside the form.
					if (!UseExternalButtons)
					{
						builder2.OpenComponent<FormButtons>(7);
						builder2.AddAttribute(8, "OnCancel", EventCallback.Factory.Create(this, OnCancel));
						builder2.AddAttribute(9, "OnSubmitButtonClicked", EventCallback.Factory.Create(this, OnSubmitButtonClicked));
						builder2.AddAttribute(10, "HideCancelButton", HideCancelButton);
						builder2.AddAttribute(11, "SubmitButtonClass", SubmitButtonClass);
						builder2.AddAttribute(12, "SubmitButtonText", SubmitButtonText);
						builder2.CloseComponent();
					}
				}));
				builder.CloseComponent();
			}
		}
	}
}
