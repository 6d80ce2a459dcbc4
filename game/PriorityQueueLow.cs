using System;
using UnityEngine;

/// <summary>
/// Holds no members; attaching it to a GameObject adds no behaviour.
/// </summary>
[System.Serializable]
public class PriorityQueueLow : MonoBehaviour {

}
