/*
 * Monolith subtype adding no behaviour of its own to Monolith.
 */
using UnityEngine;

public class FruitProductionMonolith : Monolith {
}
