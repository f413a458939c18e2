/*
 * Main street sandbox that uses SandboxBase behavior unchanged.
 */
using UnityEngine;
using CSCommands;

public class SandboxMainStreet : SandboxBase {

}
