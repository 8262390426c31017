/*
 * WebClient that keeps one cookie container across all its HTTP requests, so cookies from earlier
 * responses go with later ones, and sets each request's timeout.
 */
using System;
using System.Net;

namespace NetworkLayer.Utilitaires
  {
  public class CookieAwareWebClient : WebClient
    {
    private CookieContainer m_container = new CookieContainer();

    /// <summary>
    /// Value is in milliseconds and is read per request, so 65000 means 65 seconds.
    /// </summary>
    private int _Timeout = 65000;
    public int TimeOut
      {
      get
        {
        return _Timeout;
        }
      set
        {
        _Timeout = value;
        }
      }

    protected override WebRequest GetWebRequest(Uri address)
      {
      WebRequest request = base.GetWebRequest(address);

      if (request is HttpWebRequest)
        (request as HttpWebRequest).CookieContainer = m_container;

      request.Timeout = _Timeout;
      return request;
      }
    }
  }
