/*
 * Builds a 10-unit tile grid on Start and files each tile under one role: asphalt roads, crossings
 * at x ±30 and z ±55, or corner building blocks. Every tile starts as asphalt, then Switch flips
 * each list to its own material, and the same call can later reskin the whole ground with four new
 * materials.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGround : MonoBehaviour
{
    public Material asphalt;
    public Material building;
    public Material crossingVertical;
    public Material crossingHorizontal;
    public GameObject Tile;

    List<GameObject> asphaltTiles = new List<GameObject>();
    List<GameObject> buildingTiles = new List<GameObject>();
    List<GameObject> crossingVerticalTiles = new List<GameObject>();
    List<GameObject> crossingHorizontalTiles = new List<GameObject>();

    void Start()
    {
        // Central asphalt block: x from -20 to 20 by z from -45 to 45, which is 5 by 10 tiles.
        for (int x = -20; x <= 20; x += 10) {
            for (int z = -45; z <= 45; z += 10) {
                createTile (x, 0, z, asphaltTiles);
            }
        }
        // Both the loop here and the x=40 loop below make a single column along the central z
        // range.
        for (int x = -40; x < -30; x += 10) {
            for (int z = -45; z <= 45; z += 10) {
                createTile (x, 0, z, asphaltTiles);
            }
        }
        for (int x = 40; x <= 40; x += 10) {
            for (int z = -45; z <= 45; z += 10) {
                createTile (x, 0, z, asphaltTiles);
            }
        }
        // Road rows beyond the horizontal crossings, at z 65 to 85 and -85 to -65.
        for (int x = -20; x < 30; x += 10) {
            for (int z = 65; z <= 85; z += 10) {
                createTile (x, 0, z, asphaltTiles);
            }
        }
        for (int x = -20; x < 30; x += 10) {
            for (int z = -85; z <= -65; z += 10) {
                createTile (x, 0, z, asphaltTiles);
            }
        }

        for (int z = -45; z <= 45; z += 10) {
            createTile (-30, 0, z, crossingHorizontalTiles);
        }
        for (int z = -45; z <= 45; z += 10) {
            createTile (30, 0, z, crossingHorizontalTiles);
        }
        for (int x = -20; x < 30; x += 10) {
            createTile (x, 0, -55, crossingVerticalTiles);
        }
        for (int x = -20; x < 30; x += 10) {
            createTile (x, 0, 55, crossingVerticalTiles);
        }

        // Corner blocks at x -40 and -30 or 30 and 40, each 2 by 4 tiles, 32 tiles in all.
        for (int x = -40; x < -20; x += 10) {
            for (int z = 55; z <= 85; z += 10) {
                createTile (x, 0, z, buildingTiles);
            }
        }
        for (int x = -40; x < -20; x += 10) {
            for (int z = -85; z <= -55; z += 10) {
                createTile (x, 0, z, buildingTiles);
            }
        }
        for (int x = 30; x <= 40; x += 10) {
            for (int z = 55; z <= 85; z += 10) {
                createTile (x, 0, z, buildingTiles);
            }
        }
        for (int x = 30; x <= 40; x += 10) {
            for (int z = -85; z <= -55; z += 10) {
                createTile (x, 0, z, buildingTiles);
            }
        }

        Switch (asphalt, crossingVertical, crossingHorizontal, building);
    }

    /// <summary>
    /// Every tile starts with asphalt whatever its list; its role only shows after Switch.
    /// </summary>
    void createTile(int x, int y, int z, List<GameObject> list)
    {
        GameObject tile = Instantiate (Tile);
        tile.transform.parent = this.transform;
        tile.transform.position = new Vector3 (x, y, z);
        tile.GetComponent<LevelTile> ().Material = asphalt;
        list.Add (tile);
    }

    /// <summary>
    /// The parameters shadow the fields, so the tiles take the passed materials, and each tile
    /// animates its own flip.
    /// </summary>
    public void Switch(Material asphalt, Material crossingVertical, Material crossingHorizontal, Material building)
    {
        asphaltTiles.ForEach (delegate(GameObject go) {
            go.GetComponent<LevelTile> ().Switch (asphalt);
        });
        buildingTiles.ForEach (delegate(GameObject go) {
            go.GetComponent<LevelTile> ().Switch (building);
        });
        crossingVerticalTiles.ForEach (delegate(GameObject go) {
            go.GetComponent<LevelTile> ().Switch (crossingVertical);
        });
        crossingHorizontalTiles.ForEach (delegate(GameObject go) {
            go.GetComponent<LevelTile> ().Switch (crossingHorizontal);
        });
    }
}
