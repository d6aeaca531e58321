using System;
using System.Text;
using System.IO;
using WelmeBex.Resources;
using System.Runtime.CompilerServices;
using MessageUI;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

#if __IOS__
using UIKit;
#endif

namespace WelmeBex.Mobile.Applications
{
	internal static class SupportHelper
	{
		internal static readonly string EmailAddress = "support@vehicle-diagnostics.example";

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EmailSupport(string errorMessage = null)
        {
            GCD.PerformActionAfterDelay(500, gcd =>
             {
                 var mail = new EmailViewController();

                 mail.Configure(composer =>
                     {
                         composer.SendResult += (sender, e) =>
                         {
                             GCD.PerformActionAfterDelay(500, delay =>
                             {
                                 switch (e.Result)
                                 {
                                     case MFMailComposeResult.Saved:

                                         break;
                                     case MFMailComposeResult.Cancelled:

                                         break;
                                     case MFMailComposeResult.Sent:

                                         break;
                                     case MFMailComposeResult.Failed:
                                         DialogHelper.Instance.ShowNotification("Send Failed", "Unable to send email.", "Ok");
                                         break;
                                 }
                             });
                         };
                         composer.SetToRecipients(new[] { EmailAddress });
                         composer.SetSubject(AppResources.SupportLogEmailSubject);
                         composer.SetMessageBody("", false);

                         bool success = ErrorLogSupportWriter.Instance.WriteSupportLog();
                         if (success)
                         {
                             var logFilePath = ErrorLogSupportWriter.SupportLogPath;

                             if (File.Exists(logFilePath))
                             {
                                 using (var fileStream = new FileStream(logFilePath, FileMode.Open))
                                 {
                                    byte[] data;
                                    using (var reader = new BinaryReader(fileStream))
                                    {
                                        long length = reader.BaseStream.Length;
                                        data = reader.ReadBytes((int)length);    
                                    }

                                    var deviceInformation = $"{DeviceHelper.Model}-iOS{UIDevice.CurrentDevice.SystemVersion}|{Information.PartNumberText}";
                                    var logFilename = $"{deviceInformation}_{DateTime.Now.ToString("yyyy-MM-dd_HH.mm.ss")}.log";

                                    composer.AddAttachmentData(data, "application/txt", logFilename);
                                }

                                FileHelper.DeleteFile(logFilePath);
                            }
                         }

                         if (errorMessage != null)
                         {
                             var builder = new StringBuilder();
                             builder.AppendLine("=====================================================");
                             builder.AppendLine(errorMessage);
                             builder.AppendLine();
                             builder.AppendLine();
                             mail.MessageBody = builder.ToString();
                         }
                     });

                 mail.EndConfigure();                                            
             });
        }
    }           
}
