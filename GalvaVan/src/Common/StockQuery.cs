/*
 * Holds two untyped values, head and tail, with public getters and setters and no other behaviour.
 */
using System;
using System.Windows;
using GalvaVan.Queries;
using GalvaVan.Utilities;
using DataPool;
using GalvaVan.Graphic;

namespace GalvaVan.Common
{
    public class StockQuery
    {
        public StockQuery() { }
        public Object head { get; set; }
        public Object tail { get; set; }
    }
}
