/*
 * Bridges a view event to an ICommand by reflection. On attach, the behavior finds the named event
 * on the view's runtime type, builds a delegate to OnEvent of that event's handler type and
 * subscribes it. It also mirrors the view's BindingContext so Command bindings resolve. Changing
 * EventName while attached swaps the subscription, and detaching removes it and drops the view and
 * context references.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.Core.Behaviors;


/// <summary>
/// Runs Command when the attached view raises the event named by EventName. The command gets
/// CommandParameter when it is set, otherwise the event args passed through Converter (or the
/// args themselves without one). The behavior takes the view's BindingContext, so Command can bind
/// to the page's view model.
/// </summary>
public class EventToCommandBehavior : Behavior<View>
{
	/// <summary>
	/// The change callback resubscribes; before attachment RegisterEvent returns early, and
	/// OnAttachedTo subscribes later.
	/// </summary>
	public static readonly BindableProperty EventNameProperty =
		BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);

	public static readonly BindableProperty CommandProperty =
		BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

	public static readonly BindableProperty CommandParameterProperty =
		BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

	public static readonly BindableProperty ConverterProperty =
		BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(EventToCommandBehavior));

	View associatedObject;
	Delegate eventHandler;

	public string EventName
	{
		get => (string)GetValue(EventNameProperty);
		set => SetValue(EventNameProperty, value);
	}

	public ICommand Command
	{
		get => (ICommand)GetValue(CommandProperty);
		set => SetValue(CommandProperty, value);
	}

	public object CommandParameter
	{
		get => GetValue(CommandParameterProperty);
		set => SetValue(CommandParameterProperty, value);
	}

	public IValueConverter Converter
	{
		get => (IValueConverter)GetValue(ConverterProperty);
		set => SetValue(ConverterProperty, value);
	}

	protected override void OnAttachedTo(View bindable)
	{
		base.OnAttachedTo(bindable);
		associatedObject = bindable;
		// Copied here and on each change below, so a Command bound without a Source resolves
		// against the view's view model.
		BindingContext = bindable.BindingContext;
		bindable.BindingContextChanged += OnViewBindingContextChanged;
		RegisterEvent(EventName);
	}

	protected override void OnDetachingFrom(View bindable)
	{
		// Runs before associatedObject is cleared, because DeregisterEvent needs the view to
		// remove the handler.
		DeregisterEvent(EventName);
		bindable.BindingContextChanged -= OnViewBindingContextChanged;
		associatedObject = null;
		BindingContext = null;
		base.OnDetachingFrom(bindable);
	}

	void OnViewBindingContextChanged(object sender, EventArgs e)
	{
		BindingContext = associatedObject?.BindingContext;
	}

	void RegisterEvent(string name)
	{
		if (associatedObject == null || string.IsNullOrEmpty(name))
			return;

		// An unknown name throws ArgumentException, either from OnAttachedTo or from setting
		// EventName while attached.
		EventInfo eventInfo = associatedObject.GetType().GetRuntimeEvent(name)
			?? throw new ArgumentException($"EventToCommandBehavior: cannot find the event '{name}'.");
		MethodInfo method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
		// OnEvent takes (object, object), so through parameter contravariance the delegate can
		// match handler types such as EventHandler<ItemTappedEventArgs>.
		eventHandler = method.CreateDelegate(eventInfo.EventHandlerType, this);
		eventInfo.AddEventHandler(associatedObject, eventHandler);
	}

	void DeregisterEvent(string name)
	{
		if (associatedObject == null || eventHandler == null || string.IsNullOrEmpty(name))
			return;

		// The event is looked up again by name; if the view has no such event nothing is removed,
		// but the stored handler is still cleared.
		associatedObject.GetType().GetRuntimeEvent(name)?.RemoveEventHandler(associatedObject, eventHandler);
		eventHandler = null;
	}

	void OnEvent(object sender, object eventArgs)
	{
		ICommand command = Command;
		if (command == null)
			return;

		// A set CommandParameter wins even when a Converter is set; with
		// ItemTappedEventArgsConverter and no parameter, for example, the command receives the
		// tapped item.
		object parameter = CommandParameter
			?? (Converter != null ? Converter.Convert(eventArgs, typeof(object), null, CultureInfo.CurrentCulture) : eventArgs);

		// When CanExecute returns false the event is ignored without notice.
		if (command.CanExecute(parameter))
			command.Execute(parameter);
	}

	static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
	{
		var behavior = (EventToCommandBehavior)bindable;
		// oldValue is the name the current handler was registered for, so removing it before
		// registering newValue leaves one subscription.
		behavior.DeregisterEvent((string)oldValue);
		behavior.RegisterEvent((string)newValue);
	}
}
