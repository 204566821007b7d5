/*
 * XML result returned to callers under an authenticate root, with errorCode, errorDescription and
 * result in that order. A failure fills the two error fields through SetException while result
 * stays empty; a success sets only result, leaving errorCode at its default 0.
 */
using System;
using System.Xml.Serialization;

namespace BraleVo.Models
{
    [XmlType(AnonymousType = true)]
    [XmlRoot(ElementName = "authenticate")]
    public class AuthenticateResponse : IWebServiceResponse
    {
        #region IWebServiceResponse Members

        private string m_strValue = string.Empty;
        private int m_nExceptionCode;
        private string m_strExceptionMessage = string.Empty;

        [XmlElement(ElementName = "errorCode", Order = 0, IsNullable = false)]
        public int ErrorCode
        {
            get { return m_nExceptionCode; }
            set { m_nExceptionCode = value; }
        }
        [XmlElement(ElementName = "errorDescription", Order = 1, IsNullable = true)]
        public string ErrorDescription
        {
            get { return m_strExceptionMessage; }
            set { m_strExceptionMessage = value; }
        }
        [XmlElement(ElementName = "result", Order = 2, IsNullable = true)]
        public string Value
        {
            get { return m_strValue; }
            set { m_strValue = value; }
        }
        /// <summary>
        /// Copies the code and message only; Value is left unchanged.
        /// </summary>
        public void SetException(IWebServiceException Exception)
        {
            m_nExceptionCode = Exception.ErrorCode;
            m_strExceptionMessage = Exception.Message;
        }
        #endregion
    }
}
