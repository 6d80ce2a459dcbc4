/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using System;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class EnemyWeaponController : MonoBehaviour
{
}
