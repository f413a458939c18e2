/*
 * Construction sandbox that keeps SandboxBase behavior; Start only calls base.
 */
using UnityEngine;

public class SandboxConstruction : SandboxBase {
	protected override void Start() {
		base.Start();
	}
}
