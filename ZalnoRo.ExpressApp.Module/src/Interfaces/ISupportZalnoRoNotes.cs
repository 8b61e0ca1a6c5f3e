/*
 * Lets an object report its note type and create a ZalnoRoNote inside a given XPO Session.
 */
using System;
using System.ComponentModel.Design;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Interfaces;

public interface ISupportZalnoRoNotes {
    Type GetZalnoRoNoteType();
    ZalnoRoNote CreateZalnoRoNote(Session session);
}
