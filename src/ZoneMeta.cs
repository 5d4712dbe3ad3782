/*
 * Zone definition linking its boat, cat, relic, relic skin and logo colours.
 */
using Belnoren;
using UnityEngine;

public class ZoneMeta : Meta
{
    public BoatMeta boat;
    public CatMeta zoneCat;
    public RelicMeta zonerelic;
    public SkinMeta relicSkin;
    public Color[] logoColors;
    
    [System.NonSerialized]
    public PrefParent zonePref;
    }
