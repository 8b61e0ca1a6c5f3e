/*
 * Fills a Snap template with one target object and returns the result both as text and as a PDF
 * stream. The template bytes come from the translation that matches the given language, or from
 * the template itself. A data source named "DataSource" is added for the mail merge, and the
 * merged output goes into a second document server.
 */
using System;
using System.Activities;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.Snap;
using System.IO;
using System.Collections.Generic;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.Snap.Core.API;
using System.Linq;

namespace ZalnoRo.ExpressApp.Module.Win.Activities;

public class GenerateTemplate : CodeActivity
{
    [RequiredArgument]
    public InArgument<Template> Template { get; set; }
    [RequiredArgument]
    public InArgument<Object> TargetObject { get; set; }
    public InArgument<bool> TemplateIsHtml{ get; set; }
    public InArgument<Language> Language { get; set; }
    public OutArgument<String> TextResult { get; set; }
    public OutArgument<Object> StreamResult { get; set; }

    protected override void Execute(CodeActivityContext context)
    {        
        Template template = Template.Get(context);
        // With a null template, both outputs stay unset.
        if (template != null)
        {            
            // A one-element array typed to the target's runtime type, so the merge sees one record
            // of that type.
            Array targetArray = Array.CreateInstance(TargetObject.Get(context).GetType(),1);
            targetArray.SetValue(TargetObject.Get(context), 0);
            byte[] templateBytes = null;
            using (SnapDocumentServer templateProcessor = new SnapDocumentServer())
            {
                if (Language.Get(context) != null)
                {                    
                    // SingleOrDefault throws if two translations share the language's Oid and
                    // gives null if none matches.
                    var templateTranslation = template.Translations.Where(t => t.Language.Oid == Language.Get(context).Oid).SingleOrDefault();
                    if (templateTranslation != null)
                    {
                        templateBytes = templateTranslation.SnxBytes;                                      
                    }
                }
                // Falls back to the base template when no language is given, no translation
                // matches, or the translation has no bytes.
                if (templateBytes == null)
                {
                    templateBytes = template.SnxBytes;
                }
                templateProcessor.SnxBytes = templateBytes;
                PrepareTemplateDataSource(templateProcessor, targetArray);

                using (SnapDocumentServer generatedTemplate = new SnapDocumentServer())
                {                    
                    // The merge writes into generatedTemplate's document, so both results are read
                    // from that server rather than from templateProcessor.
                    templateProcessor.SnapMailMerge(generatedTemplate.Document);
                    var resultText = TemplateIsHtml.Get(context) ? generatedTemplate.HtmlText : generatedTemplate.Text;
                    TextResult.Set(context, resultText);
                    // The stream is not disposed here; ownership passes to the activity that reads
                    // StreamResult.
                    MemoryStream stream = new MemoryStream();
                    generatedTemplate.ExportToPdf(stream);
                    stream.Position = 0;
                    StreamResult.Set(context, stream);
                }
            }
        }
    }
    /// <summary>
    /// Attaches dataSource under the name "DataSource" and makes the mail merge use it. It also
    /// moves the template's existing calculated fields onto it and refreshes the document fields.
    /// </summary>
    static void PrepareTemplateDataSource(SnapDocumentServer template, object dataSource)
    {
       
        // Reads the calculated fields before the new data source is added.
        IList<DevExpress.XtraReports.Native.ICalculatedField> calculatedFields = template.Document.DataSources.GetCalculatedFields();
        DataSourceInfo mainDataSourceInfo = new DataSourceInfo("DataSource", dataSource);
        template.Document.DataSources.Add(mainDataSourceInfo);
        template.Options.SnapMailMergeVisualOptions.DataSourceName = mainDataSourceInfo.DataSourceName;
        // Each calculated field is pointed at the new source's name and added to its collection,
        // so its expressions resolve against the merged object.
        foreach (var calculatedField in calculatedFields)
        {
            ((CalculatedField)calculatedField).DataSourceName = mainDataSourceInfo.DataSourceName;
            mainDataSourceInfo.CalculatedFields.Add((CalculatedField)calculatedField);
        }        
        template.Document.Fields.Update();
    }
}
