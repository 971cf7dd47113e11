/*
 * Singleton subclass of WebServicesWrapper that exposes itself through a typed Instance. It
 * records when the base class reports going offline and broadcasts that as an OfflineSC command.
 * It also adds a request method that checks its preconditions before calling
 * ApiRequestWithEndpoint. When a check fails, onFailure is reported through a coroutine at the end
 * of the frame rather than inside the call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.WebServices.V1;

public class ConstellationWebServicesWrapper : WebServicesWrapper
{
    // So I can use my own instance method.
    public new static ConstellationWebServicesWrapper Instance
    {
        get
        {
            // Casts the base singleton field, so this is null when that field holds null or an
            // instance of some other WebServicesWrapper type.
            return m_instance as ConstellationWebServicesWrapper;
        }
    }

    private bool m_offline;


    protected override void Awake()
    {
        base.Awake();

        // A second copy destroys only this component, not its GameObject, and returns before it
        // can overwrite the stored instance.
        if (m_instance != null && m_instance != this)
        {
            Debug.LogError("ConstellationWebServicesWrapper: Instance already exists. Deleting redundant script-object.");
            Destroy(this);
            return;
        }

        Debug.Log("ConstellationWebServicesWrapper: Instanced");
        m_instance = this;
    }

    // We want to know if we're online or not.
    public bool offline { get { return m_offline; } }

    protected override void HandleOffline()
    {
        base.HandleOffline();
        // Set before the command is sent, so listeners that read offline while handling it already
        // see true.
        m_offline = true;
        BribeRex.Synapse.V1.OfflineSC command = new BribeRex.Synapse.V1.OfflineSC();
        CYDAVIK.Core.Synapse.V1.Transmitter.instance.Send(command);
    }

    protected IEnumerator QueueFailure(Action failure)
    {
        // Waiting for the end of the frame makes the failure callback arrive after
        // ApiRequestWithEndpointSafe has returned. A null callback is skipped.
        yield return new WaitForEndOfFrame();
        if (failure != null)
        {
            failure();
        }
    }
    // Helper method to make an api request straight to an endpoint
    public void ApiRequestWithEndpointSafe<T>(string endPoint, Dictionary<string, string> jsonParams, Action<T> onComplete, Action onFailure = null, Action onTimeout = null, int attempts = 2) where T : WebServicesResponse
    {
        // The checks run in this order: resource payload, its domain and endpoint maps, a session
        // token, then the API_ROOT_URL domain and the endpoint key. The first check that fails
        // logs a message and queues onFailure; onTimeout is not called for these failures.
        if (resourcePayload == null)
        {
            Debug.LogFormat("Can't make an API request without a Resource Enumerate Payload");
            StartCoroutine(QueueFailure(onFailure));
        }
        else if (resourcePayload.m_apiDomains == null || resourcePayload.m_apiEndpoints == null)
        {
            Debug.LogFormat("Resource Enumerate Payload it's not populated");
            StartCoroutine(QueueFailure(onFailure));
        }
        else if (string.IsNullOrEmpty(CYDAVIK.AppSession.V1.AppSessionManager.instance.GetToken()))
        {
            Debug.LogFormat("No Session Token");
            StartCoroutine(QueueFailure(onFailure));
        }
        else if (!resourcePayload.m_apiDomains.ContainsKey(API_ROOT_URL) ||
                 !resourcePayload.m_apiEndpoints.ContainsKey(endPoint))
        {
            Debug.LogFormat("Could not find endpoint on dictionary: " + endPoint);
            StartCoroutine(QueueFailure(onFailure));
        }
        else
        {
            this.ApiRequestWithEndpoint<T>(endPoint, jsonParams, onComplete, onFailure, onTimeout, attempts);
        }
    }

}
