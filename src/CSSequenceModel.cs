/*
 * Ordered list of child models. Each change made through RemoveChild, AddChild, InsertChild or
 * ReorderChildTo broadcasts a message whose name ends with this model's id, so listeners subscribe
 * to one sequence at a time. Clear, and edits made directly on the executables list, send no
 * message.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class CSSequenceModel : CSBlockModel
{
    protected List<CSExecutableModel> mExecutables;

    public List<CSExecutableModel> executables { get { return mExecutables; } }

    public CSSequenceModel()
    {
        mExecutables = new List<CSExecutableModel>();
    }

    public override string name { get { return "Sequence"; } }

    public override string parameterIconName
    {
        get
        {
            return string.Empty;
        }
    }

    public override Type controllerType { get { return typeof(CSSequenceController); } }
    public override Type viewType { get { return typeof(CSSequenceView); } }

    public override bool RemoveChild(CSExecutableModel child)
    {
        var removeResult = mExecutables.Remove(child);
        // Broadcasts even when the child was not in the list and Remove returned false.
        Messenger.Broadcast("SequenceChangeRemove-" + id, child);
        return removeResult;
    }

    public void AddChild(CSExecutableModel child)
    {
        mExecutables.Add(child);
        Messenger.Broadcast("SequenceChangeAdd-" + id, child);
    }

    public void InsertChild(int index, CSExecutableModel child)
    {
        // Insert throws for an index below 0 or above Count, and then no message is sent.
        mExecutables.Insert(index, child);
        Messenger.Broadcast("SequenceChangeInsert-" + id, index, child);
    }

    public void ReorderChildTo(int index, CSExecutableModel child)
    {
        // The index counts positions after the removal: for [A, B, C], moving A to 2 gives [B, C,
        // A]. A child not yet in the list is simply inserted.
        mExecutables.Remove(child);
        mExecutables.Insert(index, child);
        Messenger.Broadcast("SequenceChangeReorder-" + id, index, child);
    }

    public bool HasChild(CSExecutableModel child)
    {
        return mExecutables.Contains(child);
    }

    public void Clear()
    {
        mExecutables.Clear();
    }
}
