/*
 * Stores the logical cell of every registered object in a dictionary and converts between world
 * and cell coordinates through a Unity Grid. Objects register once through snapToGrid or
 * addObjectToGrid. They are then moved by setting or offsetting their cell, and looked up either
 * by object or by cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridManager : MonoBehaviour
{
    public static GridManager Instance { get; private set; }
    Dictionary<GameObject, Vector3Int> gridObjects = new Dictionary<GameObject, Vector3Int>();

    public Grid grid;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    /// <summary>
    /// Scans every entry. If several objects share the cell, the last one enumerated is returned;
    /// if none is there, the result is null.
    /// </summary>
    public GameObject getGridObjectByCellPos(Vector3Int cellPos)
    {
        GameObject tempObject = null;
        foreach (KeyValuePair<GameObject, Vector3Int> entry in gridObjects)
        {
            if (entry.Value == cellPos)
            {
                //Return Game Object
                tempObject = entry.Key;
            }
        }
        return tempObject;
    }
    /// <summary>
    /// An unregistered object reads as cell (0,0,0), the same as an object really at the origin.
    /// </summary>
    public Vector3Int getCellPosFromGridObject(GameObject gridObject)
    {
        if (gridObjects.ContainsKey(gridObject))
        {
            return gridObjects[gridObject];
        }
        return Vector3Int.zero;
    }

    public Vector3 getGridObjectWorldPos(GameObject gridObject)
    {
        if (gridObjects.ContainsKey(gridObject))
        {
            return grid.CellToWorld(gridObjects[gridObject]);
        }
        return Vector3Int.zero;
    }
    public Vector3Int getWorldPosToGridPos(Vector3 worldPos)
    {
        return grid.WorldToCell(worldPos);
    }
    public void changeGridObjectPos(GameObject gridObject, Vector3Int posChange)
    {
        if (gridObjects.ContainsKey(gridObject))
        {
            gridObjects[gridObject] += posChange;
        }
    }
    public void setGridObjectPos(GameObject gridObject, Vector3Int newPos)
    {
        if (gridObjects.ContainsKey(gridObject))
        {
            gridObjects[gridObject] = newPos;
        }
    }
    /// <summary>
    /// Dictionary.Add throws if the object is already registered.
    /// </summary>
    public void addObjectToGrid(GameObject gridObject, Vector3Int startPos)
    {
        gridObjects.Add(gridObject, startPos);
    }
    public void snapToGrid(GameObject gridObject)
    {
        Vector3Int iniPos = getWorldPosToGridPos(gridObject.transform.position);

        addObjectToGrid(gridObject, iniPos);

        // Moves the transform onto the grid's world position for that cell, so objects placed
        // between cells line up.
        gridObject.transform.position = getGridObjectWorldPos(gridObject);
    }

    public void removeFromGrid(GameObject gridObject)
    {
        gridObjects.Remove(gridObject);
    }

    public void resetGrid()
    {
        gridObjects = new Dictionary<GameObject, Vector3Int>();
    }

    
}
