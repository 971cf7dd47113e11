namespace UnityStandIn.Plugins { }
