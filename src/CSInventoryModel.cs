/*
 * Holds one player's inventory as plain public fields: owned event and command types, star and
 * coin totals, feature flags, availability for each Foo type and completed-mission counts keyed by
 * mission id. The constructor grants a starter set, and CleanDuplicateEntries collapses repeated
 * entries in the two owned lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class CSInventoryModel
{
    public List<CSEventType> ownedEvents = new List<CSEventType>();
    public List<CSCommandType> ownedCommands = new List<CSCommandType>();

    public int StarsCollected;
    public int CoinsCollected;
    public bool LoopAvailable;
    public bool ConditionalAvailable;

    /// <summary>
    /// Each listed Foo type starts with own set to 0; the constructor then raises Police to 1.
    /// </summary>
    public Dictionary<CSFooType, CSFooAvailability> AvailFoos = new Dictionary<CSFooType, CSFooAvailability>
    {
        {CSFooType.Construction, new CSFooAvailability (CSFooType.Construction, 0)},
        {CSFooType.Police, new CSFooAvailability (CSFooType.Police, 0)},
        {CSFooType.Chef, new CSFooAvailability (CSFooType.Chef, 0)},
        {CSFooType.Ninja, new CSFooAvailability (CSFooType.Ninja, 0)},
        {CSFooType.Astronaut, new CSFooAvailability (CSFooType.Astronaut, 0)}
    };

	public Dictionary<CSMissionId, int> MissionsCompleted = new Dictionary<CSMissionId, int>();

    public CSInventoryModel()
    {
    	AvailFoos[CSFooType.Police].own = 1;

        // Grants the Tap event and four starter commands, adding each only if it is not already
        // present.
        if (!ownedEvents.Contains(CSEventType.Tap))
            ownedEvents.Add(CSEventType.Tap);

        if (!ownedCommands.Contains(CSCommandType.Walk))
            ownedCommands.Add(CSCommandType.Walk);

        if (!ownedCommands.Contains(CSCommandType.BuildCrate))
            ownedCommands.Add(CSCommandType.BuildCrate);

        if (!ownedCommands.Contains(CSCommandType.Scale))
            ownedCommands.Add(CSCommandType.Scale);

        if (!ownedCommands.Contains(CSCommandType.Spawn))
            ownedCommands.Add(CSCommandType.Spawn);

        CoinsCollected = 0;
        StarsCollected = 0;
    }

    // Removes duplicate entries from the owned events and commands lists.
    public void CleanDuplicateEntries()
    {
        // A HashSet drops repeats, but ToList follows the set's enumeration order, so the original
        // list order is not guaranteed.
        var eventsSet = new HashSet<CSEventType>(ownedEvents);

        ownedEvents = eventsSet.ToList();

        var commandsSet = new HashSet<CSCommandType>(ownedCommands);

        ownedCommands = commandsSet.ToList();
    }
}
