/*
 * Abstract component base whose subclasses each return a list of string identifiers.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GuidReferencer : MonoBehaviour
{
    public abstract List<string> GetGuids();
}
