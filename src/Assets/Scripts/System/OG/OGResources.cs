/*
 * Loads every GameObject asset kept in a Cars folder under any Resources folder.
 */
using UnityEngine;

namespace OG;

public static class OGResources
{
    public static class Cars
    {
        public static GameObject[] GetAll()
        {
            return Resources.LoadAll<GameObject>("Cars");
        }
    }
}
