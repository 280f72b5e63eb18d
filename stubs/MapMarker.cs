// Stand-in for the minimap asset's marker (not rebuilt here): enabled while it shows on the map.
using UnityEngine;

public class MapMarker : Behaviour
{
    public void hide()
    {
        enabled = false;
    }
}
