using UnityEngine;

/// <summary>A lucky wheel has stopped: which wheel, and which spin phase (0 single, 1 more, 2 second spin).</summary>
public delegate void onCompleteSpin(GameObject LuckySpinObject, int state);
