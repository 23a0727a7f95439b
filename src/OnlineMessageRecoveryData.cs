/*
 * Serializable snapshot of a player's status for message recovery. Its one-letter public fields
 * are exposed through properties with readable names. The owner ID, change log and sent flag are
 * private and reachable only through their properties. HasChanges reports whether the change log
 * holds any entries, and ToString formats the numeric stats as text.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OnlineMessageRecoveryData {

    public string d; //Base64;

    public int l; //HqLevel;

    public int f; //Fame;

    public int a; //Prestige;

    public int b; // Power;

    public int c; // Progress;

    public int e; //CityLevel;

    public long t; // Timestamp;

    private string id; // Owner ID (not serialized into the object);

    private List<string> changeLog;

    /// <summary>
    /// Only stored here; only the WasSent property reads or writes it.
    /// </summary>
    private bool wasSent;

    public string Base64 {

        get { return d; }
        set { d = value; } 

    }

    public int HqLevel {

        get { return l; }
        set { l = value; }

    }

    public int Fame {

        get { return f; }
        set { f = value; }

    }

    public int Prestige {

        get { return a; }
        set { a = value; }

    }

    public int Power {

        get { return b;}
        set { b = value; }

    }

    public int Progress {

        get { return c; }
        set { c = value; }

    }

    public int CityLevel {

        get { return e; }
        set { e = value; }

    }

    public long Timestamp {

        get { return t; }
        set { t = value; }

    }

    public string PlayerID {

        get { return id; }
        set { id = value; }

    }

    public List<string> ChangeLog{

		get { return changeLog; }
        set { changeLog = value; }

    }

    // Helper property to determine whether there are changes in the status or not;
    public bool HasChanges{
		// A null change log and an empty one both count as having no changes.
		get { return changeLog != null && changeLog.Count > 0; }
	}

    public bool WasSent{

		get { return wasSent; }
        set { wasSent = value; }

	} 

	public override string ToString() {
		// The Base64 data, timestamp and player ID are left out of this text.
		return string.Format("City: {0}  HQ: {1}  Fame: {2}  Prestige: {3}  Power: {4}  Progress: {5}",
			CityLevel, HqLevel, Fame, Prestige, Power, Progress);
	}

}
