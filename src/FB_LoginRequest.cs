/*
 * Asks the page's FBS script to log in to Facebook, passing three translated UI strings, and turns
 * the JSON reply into a Person whose picture load is then started. The script answers through
 * SendMessage to this request's receiver object, using its name and JSReceiver.ResponseFunction.
 */
using System.Collections;
using UnityEngine;

public class FB_LoginRequest : JSRequest<Person>
{
	private Translator translator;

	public FB_LoginRequest(Translator translator)
	{
		this.translator = translator;
	}

	protected override string CreateRequest()
	{
		// Braces are doubled because of string.Format. When FBS is undefined the script replies
		// 'FBS undefined' itself, so the waiting request still completes.
		return string.Format("(function() {{\n\t\t\tvar gameObject\t= '{0}';\n\t\t\tvar callback\t= '{1}';\n\t\t\t\n\t\t\tif (typeof(FBS) == 'undefined') {{\n\t\t\t\tGetUnity().SendMessage(gameObject, callback, 'FBS undefined');\n\t\t\t}}\n\t\t\telse {{\n\t\t\t\tFBS.login('{2}', '{3}', '{4}', gameObject, callback);\n\t\t\t}}\n\t\t}})();", gameObject.name, JSReceiver.ResponseFunction, translator.Translate("fb_login_message"), translator.Translate("fb_login_connect"), translator.Translate("fb_login_cancel"));
	}

	protected override Person ParseResponse(string message)
	{
		Person result;
		try
		{
			Hashtable hashtable = JSON.JsonDecode(message) as Hashtable;
			result = Person.Create(hashtable);
			result.LoadPicture();
		}
		catch (System.Exception)
		{
			// Any failure while decoding or building the Person gives a null result, so callers
			// must read null as "no session".
			result = null;
			Debug.Log("[FB] - Invalid response. No Facebook session available. (" + message + ")");
		}
		return result;
	}
}
