/*
 * Creates and checks enveloped XML digital signatures with the RSA keys given to the constructor:
 * the private key signs and the public key verifies. Each method returns a failure as an Exception
 * instead of throwing, and null on success. Signing removes old signatures on the root, signs the
 * whole document and saves it. File verification loads the file with whitespace preserved and
 * passes it to the document overload, which requires exactly one Signature element.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

using System.Xml;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace IxmeLix5
{
    public class clsXmlSign
    {
        /// <summary>
        /// Either key may be null; the operation that needs it then reports a missing key.
        /// </summary>
        private RSA m_RSAPrivateKey;
        private RSA m_RSAPublicKey;
        /// <summary>
        /// When not null, each method returns this first and does no other work.
        /// </summary>
        private Exception m_CertException;

        public clsXmlSign(RSA rsapublickey,RSA rsaprivatekey)
        {
            m_RSAPrivateKey = null;          
            m_RSAPublicKey = null;
            m_CertException = null;

            m_RSAPublicKey = rsapublickey;
            m_RSAPrivateKey = rsaprivatekey;
        }
      

        /// <summary>
        /// Overwrites infile when outfile is null or empty.
        /// </summary>
        public Exception SignXml(string infile, string outfile=null)
        {
            Reference reference;
            Exception ex = m_CertException;

            if (ex == null)
            {
                if (m_RSAPrivateKey == null)
                {
                    ex = new Exception("No privatekey available!");
                }
            }

            if (ex == null)
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    // Whitespace must be preserved because the signature covers the document text,
                    // and any reformatting would make verification fail.
                    document.PreserveWhitespace = true;
                    document.Load(infile);
                    // Only Signature elements that are direct children of the root are removed, so
                    // signing an already signed file replaces its signature instead of nesting it.
                    // The matches are copied to a list first because the XmlNodeList is live and
                    // would change while nodes are removed.
                    XmlNodeList elementsByTagName = document.DocumentElement.GetElementsByTagName("Signature");

                    if (elementsByTagName != null)
                    {
                        List<XmlNode> list = new List<XmlNode>();
                        foreach (XmlNode node1 in elementsByTagName)
                        {
                            if (node1.ParentNode == document.DocumentElement)
                            {
                                list.Add(node1);
                            }
                        }
                        foreach (XmlNode node3 in list)
                        {
                            document.DocumentElement.RemoveChild(node3);
                        }
                    }
                                 
                    // An empty Uri references the whole document. The enveloped transform leaves
                    // the Signature element itself out of the digest, so it can be appended
                    // afterward.
                    reference = new Reference();
                    reference.Uri = "";
                    reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                    SignedXml xml = new SignedXml(document);
                    xml.SigningKey = m_RSAPrivateKey;
                    xml.AddReference(reference);
                    xml.ComputeSignature();
                    // ImportNode brings the signature element built by SignedXml into this
                    // document before it is appended to the root.
                    document.DocumentElement.AppendChild(document.ImportNode(xml.GetXml(), true));

                    if (string.IsNullOrEmpty(outfile))
                    {
                        outfile = infile;
                    }


                    document.Save(outfile);

                    return null;
                }
                catch (Exception exception2)
                {
                    ProjectData.SetProjectError(exception2);
                    Exception ex2 = exception2;
                    ex = ex2;
                    ProjectData.ClearProjectError();
                }
            }
            return ex;
        }

        public Exception VerifyXml(string infile)
        {
            Exception exception = m_CertException;
            if (exception == null)
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    document.PreserveWhitespace = true;
                    document.Load(infile);
                    exception = VerifyXml(document);
                }
                catch (Exception exception2)
                {
                    ProjectData.SetProjectError(exception2);
                    Exception exception3 = exception2;
                    exception = exception3;
                    ProjectData.ClearProjectError();
                }
            }
            return exception;
        }
                
        /// <summary>
        /// Checks in order the stored exception, the public key, a null document and
        /// PreserveWhitespace. It then requires exactly one element named Signature anywhere in the
        /// document, so two of them give the "More that one signature" error.
        /// </summary>
        public Exception VerifyXml(XmlDocument xmldoc)
        {           
            Exception ex = m_CertException;
            
            if (ex == null)
            {
                if (!(m_RSAPublicKey != null ))
                {
                    ex = new Exception("No publickey available!");
                }
            }

            if (ex == null)
            { 
                if (xmldoc == null)
                {
                    ex = new Exception("VerifyXml failed: Parameter xmldoc is null");
                }
                else if (!xmldoc.PreserveWhitespace)
                {
                    ex = new Exception("VerifyXml failed: Parameter xmldoc PreserveWhitespace must be true");
                }
            }

            if (ex == null)
            {
                try
                {      
                    XmlNodeList elementsByTagName = xmldoc.GetElementsByTagName("Signature");
                    if (elementsByTagName.Count <= 0)
                    {
                        ex = new Exception("VerifyXml failed: No Signature was found in the document.");
                    }
                    else if (elementsByTagName.Count >= 2)
                    {
                        ex = new Exception("VerifyXml failed: More that one signature was found for the document.");
                    }
                    else
                    {
                        SignedXml xml = new SignedXml(xmldoc);
                        xml.LoadXml((XmlElement)elementsByTagName[0]);
                        // Verifies with the stored public key; a false result becomes an
                        // invalid-signature Exception.
                        if (xml.CheckSignature(m_RSAPublicKey))
                        {
                            return null;
                        }
                        return new Exception("VerifyXml failed: Xml-File or signature invalid.");
                    }
                }
                catch (Exception exception2)
                {
                    ProjectData.SetProjectError(exception2);
                    Exception exception3 = exception2;
                    ex = exception3;
                    ProjectData.ClearProjectError();
                }
            }
            return ex;
        }

                
    }
}
