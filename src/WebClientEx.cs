using System;


using System.Net;

namespace belreria
{
    public class WebClientEx : WebClient
    {
        private int timeout;
        public int Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }
        public WebClientEx()
        {
            // Default request timeout is 190000 ms, or 190 seconds.
            timeout = 190000;
        }
        public WebClientEx(Uri address)
        {
            timeout = 190000;
            this.BaseAddress = address.ToString();
        }

        /// <summary>
        /// Every request made through this client takes the current Timeout value, so changes apply
        /// to later requests only.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            var result = base.GetWebRequest(address);
            result.Timeout = timeout;
            return result;
        }

    }
}
