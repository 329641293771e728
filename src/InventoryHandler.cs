/*
 * Gives subclasses a protected list of inventory items to manage.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryHandler {

    protected List<InventoryItemInterface> items = new List<InventoryItemInterface>();
}
