/*
 * Declares Prism event-aggregator event types. Publishers and subscribers meet through GetEvent of
 * the same type, so these classes need no members. Events that derive from plain PubSubEvent are
 * published without an argument.
 */
using AlvaNex.ItemModels;
using Prism.Events;

namespace AlvaNex.Events
{
    /// <summary>
    /// The app's event-aggregator events; the payload, where there is one, is the type argument.
    /// </summary>
    public class HamburgerTappedEvent : PubSubEvent
    {
    }

    public class HamburgerHideEvent : PubSubEvent
    {
    }

    public class HamburgerMenuItemExecuteEvent : PubSubEvent<HamburgerMenuModel>
    {
    }

    public class MasterNavigationEvent : PubSubEvent<NavigationItemModel>
    {
    }

    /// <summary>
    /// Shares the NavigationItemModel payload (path, parameters and modal flag) with
    /// MasterNavigationEvent. Subscribers tell the two apart only by the event type.
    /// </summary>
    public class GatewayParametersEvent : PubSubEvent<NavigationItemModel>
    {
    }

    public class DismessaConfigurationEvent : PubSubEvent<NavigationItemModel>
    {
    }

    public class ConnectionLostEvent : PubSubEvent
    {
    }

    public class ConnectionEstablishedEvent : PubSubEvent
    {
    }

    public class PumpLogEvent : PubSubEvent
    {
    }

    public class PumpConfigurationEvent : PubSubEvent
    {
    }

    public class ControlUnitLogEvent : PubSubEvent
    {
    }

    public class CockpitControlUnitToGoConfigurationEvent : PubSubEvent
    {
    }

    /// <summary>
    /// The three cockpit events each carry a parameter id and a long value, meant for the control
    /// unit, the ModulA pump or the VariA-E pump respectively.
    /// </summary>
    public class CockpitControlUnitButtonSendEvent : PubSubEvent<CockpitControlUnitButtonSendModel>
    {
    }

    public class CockpitPumpModulAButtonSendEvent : PubSubEvent<CockpitPumpModulAButtonSendModel>
    {
    }

    public class CockpitPumpVariAEButtonSendEvent : PubSubEvent<CockpitPumpVariAEButtonSendModel>
    {
    }
}
