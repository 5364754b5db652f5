/*
 * Single-method sink for the plain-text status lines the handler writes.
 */
namespace Renraro.ImageFixTool
{
   public interface ILogger
   {
      void LogMsg(string msg);
   }
}
