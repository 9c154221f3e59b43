// Stands in for CommunityToolkit.Maui's EventToCommandBehavior (package not served here): runs
// Command with the event's args when the attached view raises the event named EventName, bound
// against the view's BindingContext.
using System.Reflection;
using System.Windows.Input;

namespace CommunityToolkit.Maui.Behaviors;

public class EventToCommandBehavior<TType> : Behavior<VisualElement>
{
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior<TType>));

    EventInfo eventInfo;
    Delegate handler;

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public string EventName { get; set; }

    protected override void OnAttachedTo(VisualElement bindable)
    {
        base.OnAttachedTo(bindable);
        BindingContext = bindable.BindingContext;
        bindable.BindingContextChanged += OnViewBindingContextChanged;
        eventInfo = bindable.GetType().GetEvent(EventName);
        handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this,
            GetType().GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
        eventInfo.AddEventHandler(bindable, handler);
    }

    protected override void OnDetachingFrom(VisualElement bindable)
    {
        bindable.BindingContextChanged -= OnViewBindingContextChanged;
        eventInfo.RemoveEventHandler(bindable, handler);
        base.OnDetachingFrom(bindable);
    }

    void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = ((BindableObject)sender).BindingContext;

    /// <summary>
    /// Always passes the event's args to the command; this stub has no CommandParameter or
    /// EventArgsConverter, which the Toolkit's behavior uses ahead of the args when set.
    /// </summary>
    void OnEvent(object sender, TType args)
    {
        if (Command?.CanExecute(args) == true)
            Command.Execute(args);
    }
}
