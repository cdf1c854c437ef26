// Stand-in for Photon PUN and its server: a room of this one client, whose part the host sets.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class PhotonNetwork
{
    /// <summary>
    /// Settable here; in PUN the server decides.
    /// </summary>
    public static bool isMasterClient = true;
}

public enum PhotonTargets { All, MasterClient }

public class PunRPC : Attribute { }

public class PhotonView : Component
{
    // calls the [PunRPC] method on this object for each client of the room that the target names
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // Dropped here; PUN would send it to the master client.
        if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient)
            return;
        foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && method.IsDefined(typeof(PunRPC)))
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, parameters, null);
        }
    }
}
