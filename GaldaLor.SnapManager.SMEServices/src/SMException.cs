/*
 * Carries exception details as a WCF data contract, so they can be serialized between services;
 * the class does not derive from Exception and cannot be thrown. Constructors either take explicit
 * code, message, detail and stack trace values, or copy fields from an Exception,
 * CommunicationException, COMException or another SmException. Inner exceptions are converted
 * recursively, and each level becomes a one-element InnerException list holding the next level.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using System.ServiceModel;
using System.Runtime.InteropServices;

namespace GaldaLor.SnapManager.SMEServices
{
   [Serializable()]
   [DataContract]
   public class SmException
   {
      /// <summary>
      /// Stays null unless a constructor fills it. The Exception-based constructors create it only
      /// when the source has an inner exception, and then with exactly one entry.
      /// </summary>
      [DataMember]
      public List<SmException> InnerException;
      [DataMember]
      public string Type        = string.Empty;
      [DataMember]
      public int ErrorCode;
      [DataMember]
      public string HelpLink    = string.Empty;
      [DataMember]
      public string Source      = string.Empty;
      [DataMember]
      public string Resolution  = string.Empty;
      [DataMember]
      public string Description = string.Empty;

      [DataMember]
      public string StackTrace  = string.Empty;
      [DataMember]
      public string Detail      = string.Empty;
      [DataMember]
      public string Message     = string.Empty;

      public SmException()
      {
         ErrorCode  = 0;
         Message    = string.Empty;
         Detail     = string.Empty;
         StackTrace = string.Empty;
      }
      public SmException(int ErrorCode, string Message)
      {
         this.ErrorCode   = ErrorCode;
         this.Message = Message;
      }
      public SmException(int ErrorCode, string Message, string StackTrace)
      {
         this.ErrorCode = ErrorCode;
         this.Message    = Message;
         this.StackTrace = StackTrace;
      }
      public SmException(int ErrorCode, string Message, string Detail, string StackTrace)
      {
         this.ErrorCode = ErrorCode;
         this.Message    = Message;
         this.Detail     = Detail;
         this.StackTrace = StackTrace;
      }
      public SmException(string Message)
      {
         this.Message = Message;
      }
      public SmException(int ErrorCode)
      {
         this.ErrorCode = ErrorCode;
      }
      /// <summary>
      /// ErrorCode stays 0 here. The recursive call passes e.InnerException, whose static type is
      /// Exception, so every inner level uses this overload even when it is really a COMException.
      /// </summary>
      public SmException(Exception e)
      {
         HelpLink    = e.HelpLink;
         Message     = e.Message;
         Source      = e.Source;
         StackTrace  = e.StackTrace;
         Type        = e.GetType().ToString();

         if (e.InnerException != null)
         {
            InnerException = new List<SmException>();
            InnerException.Add(new SmException(e.InnerException));
         }
      }
      public SmException(CommunicationException e)
      {
         HelpLink   = e.HelpLink;
         Message    = e.Message;
         Source     = e.Source;
         StackTrace = e.StackTrace;
         Type       = e.GetType().ToString();

         if (e.InnerException != null)
         {
            InnerException = new List<SmException>();
            InnerException.Add(new SmException(e.InnerException));
         }
      }
      /// <summary>
      /// Of the exception-copying overloads, only this one fills ErrorCode, taking the HRESULT from
      /// COMException.ErrorCode.
      /// </summary>
      public SmException(COMException e)
      {
         HelpLink   = e.HelpLink;
         Message    = e.Message;
         Source     = e.Source;
         StackTrace = e.StackTrace;
         Type       = e.GetType().ToString();
         ErrorCode  = e.ErrorCode;

         if (e.InnerException != null)
         {
            InnerException = new List<SmException>();
            InnerException.Add(new SmException(e.InnerException));
         }
      }
      /// <summary>
      /// Type comes from e.GetType(), so it holds the runtime type name of e, not the value of
      /// e.Type. The copy shares e's InnerException list, so a change to that list shows in both
      /// objects.
      /// </summary>
      public SmException(SmException e)
      {
         HelpLink     = e.HelpLink;
         Message      = e.Message;
         Source       = e.Source;
         StackTrace   = e.StackTrace;
         Type         = e.GetType().ToString();
         Resolution   = e.Resolution;
         Description  = e.Description;
         Detail       = e.Detail;
         ErrorCode    = e.ErrorCode;
         InnerException = e.InnerException;

         if (e.InnerException != null && e.InnerException.Count > 0)
         {
            InnerException = e.InnerException;
         }
      }
   }
}
