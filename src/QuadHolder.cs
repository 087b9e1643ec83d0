/*
 * Declares QuadHolder, an empty sealed class with no members.
 */
using UnityEngine;


public sealed class QuadHolder
{
}
