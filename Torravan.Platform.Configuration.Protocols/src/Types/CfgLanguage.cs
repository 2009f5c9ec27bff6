/*
 * Languages 1 to 10 between 0 for none and Max 11; Spanish and Portuguese are regional variants,
 * and Chinese comes in traditional and simplified forms.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgLanguage
    {
        CFGLNGNoLanguage = 0,
        CFGLNGEnglish = 1,
        CFGLNGFrench = 2,
        CFGLNGGerman = 3,
        CFGLNGItalian = 4,
        CFGLNGLASpanish = 5,
        CFGLNGBrasPortuguese = 6,
        CFGLNGJapanese = 7,
        CFGLNGKorean = 8,
        CFGLNGTradChinese = 9,
        CFGLNGSimplChinese = 10,
        CFGLNGMaxLanguage = 11
    };
}
