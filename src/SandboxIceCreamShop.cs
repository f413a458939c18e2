/*
 * Ice cream shop sandbox that uses SandboxBase behavior unchanged.
 */
using UnityEngine;
using CSCommands;

public class SandboxIceCreamShop : SandboxBase {

}
