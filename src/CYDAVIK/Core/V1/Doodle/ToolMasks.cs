/*
 * JSON payload whose mask_textures field carries a list of mask texture strings.
 */
using System.Collections.Generic;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.Core.V1.Doodle {
	public class ToolMasks : Payload {
		[Newtonsoft.Json.JsonProperty("mask_textures")]
		public List<string> mask_textures = new List<string>();
	}
}
