/*
 * Sets up an empty lookup of IDB records for thirteen record types; each type maps to its own
 * int-keyed dictionary, which stays empty until other code fills it.
 */
using System.Collections.Generic;
using System;
using JsonFx.Json;

public class DBAll
{
    /// <summary>
    /// Keyed by record type, then by int; only this class can replace it.
    /// </summary>
    public Dictionary<Type, Dictionary<int, IDB>> Db { get; private set; }

    public bool Initialize()
    {
        if (this.Db == null)
            this.Db = new Dictionary<Type, Dictionary<int, IDB>>();

        // Dictionary.Add throws ArgumentException on an existing key, so calling Initialize twice
        // fails here.
        this.Db.Add(typeof(DBQuest), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBLocalizing), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBSoldier), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBStage), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBEffect), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBGacha), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBAchievement), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBBox), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBItem), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBSkill), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBDungeon), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBLevel), new Dictionary<int, IDB>());
        this.Db.Add(typeof(DBEtc), new Dictionary<int, IDB>());

        // Returns true whenever it finishes, never false.
        return true;
    }
}
