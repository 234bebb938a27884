/*
 * Carries an event type to missions, with an optional dictionary of extra data.
 */
using System;
using System.Collections.Generic;

public class MissionEvent {
    public MissionEvent(MissionEventType type) {
        Type = type;
    }

    /// <summary>
    /// Properties stays null when the one-argument constructor is used.
    /// </summary>
    public MissionEvent(MissionEventType type, Dictionary<string, object> properties) {
        Type = type;
        Properties = properties;
    }

    public MissionEventType Type { get; private set; }

    public Dictionary<string, object> Properties { get; private set;}
}
