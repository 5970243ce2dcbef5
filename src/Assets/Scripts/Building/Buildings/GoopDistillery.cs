/*
 * Building type adding no behaviour to the shared Building base.
 */
using UnityEngine;

public class GoopDistillery : Building {
}
