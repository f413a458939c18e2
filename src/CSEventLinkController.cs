/*
 * Pairs a CSEventLinkModel with a new CSEventLinkContext, which commands such as pickup write
 * into.
 */
using UnityEngine;

public class CSEventLinkController {
	public CSEventLinkContext context;
	public CSEventLinkModel model;

	public CSEventLinkController(CSEventLinkModel model) {
		context = new CSEventLinkContext();
		this.model = model;
	}
}
