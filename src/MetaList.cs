/*
 * Asset holding an array of Meta entries and one integer.
 */
using UnityEngine;

public class MetaList : ScriptableObject
{
    public Meta[] allMetas;

    public int extraInfo;

}
