/*
 * An area manager that adds nothing to AreaManager's player setup and puzzle polling.
 */
using UnityEngine;

public class EndManager : AreaManager
{


}
